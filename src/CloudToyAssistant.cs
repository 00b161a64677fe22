/*
 * Once this object has more than 20 children, gives each child a 2x2x2 box collider and a Rain
 * particle system. Each system's trigger uses rainEnd as collider 0, and all of them are collected
 * in allRain. hasAdded makes this a one-time pass.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudToyAssistant : MonoBehaviour
{
	public GameObject Rain;

	public Gradient cloudColourGrandant;
	
	public Component rainEnd;
	
	public List<ParticleSystem> allRain;

	private bool hasAdded;

	// Use this for initialization
	void Start ()
	{
		allRain = new List<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Children added after the pass get no collider or rain.
		if (!hasAdded && transform.childCount > 20)
		{
			foreach (Transform cloud in transform)
			{
				cloud.gameObject.AddComponent<BoxCollider>();
				cloud.GetComponent<BoxCollider>().size = new Vector3(2,2,2);
			
				GameObject theRain = Instantiate(Rain,cloud);
				theRain.transform.localPosition = Vector3.zero;
				// Sets collider slot 0 of the trigger module to rainEnd.
				theRain.GetComponent<ParticleSystem>().trigger.SetCollider(0,rainEnd);
				allRain.Add(theRain.GetComponent<ParticleSystem>());
			}
			hasAdded = true;
		}
	}

	void Spawn()
	{
		
	}
}
