/*
 * Each frame, copies the colour of a nearby collider on colourLayers onto this object's material.
 * The search sphere grows by multiply until it finds something or rad is no longer below max. The
 * same grow loop runs in Start, OnEnable, Update and after a failed lookup, and rad never shrinks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BlendSurrounding : MonoBehaviour
{
	private float max = 10000;

	public float rad = .05f;

	public float multiply = 1.2f;

	public List<Color> colors;

	public LayerMask colourLayers;

	private Renderer rend;

	// Use this for initialization
	void Start ()
	{
		rend = GetComponent<Renderer>();
		// Example: rad 0.05 with multiply 1.2 tries 0.06, 0.072 and so on until a hit, or stops
		// once rad reaches 10000.
		while (Physics.OverlapSphere(transform.position, rad, colourLayers).Length == 0) {
			if (!(rad < max))
				break;
			rad *= multiply;
		}
	}

	void OnEnable ()
	{
		rend = GetComponent<Renderer>();
		while (Physics.OverlapSphere(transform.position, rad, colourLayers).Length == 0) {
			if (!(rad < max))
				break;
			rad *= multiply;
		}
	}
	

	// Update is called once per frame
	void Update ()
	{
		rend = GetComponent<Renderer>();
		while (Physics.OverlapSphere(transform.position, rad, colourLayers).Length == 0) {
			if (!(rad < max))
				break;
			rad *= multiply;
		}
		// The first entry of the overlap result is used, and the code does no distance sorting.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, rad, colourLayers);
		try
		{
			try
			{
				rend.material.color = hitColliders[0].GetComponent<Renderer>().material.color;
			}
			catch(Exception missing) when (missing is MissingComponentException || missing is NullReferenceException)
			{
				// If the hit object has no renderer of its own, its first child renderer supplies
				// the colour.
				rend.material.color = hitColliders[0].GetComponentInChildren<Renderer>().material.color;
			}
		}
		catch(IndexOutOfRangeException)
		{
			// An empty overlap result, which happens after rad has reached max with no hit, lands
			// here, and only the radius search runs again.
			rend = GetComponent<Renderer>();
			while (Physics.OverlapSphere(transform.position, rad, colourLayers).Length == 0) {
				if (!(rad < max))
					break;
				rad *= multiply;
			}
		}
	}
}
