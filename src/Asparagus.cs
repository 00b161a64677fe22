/*
 * Plant health rises when particles hit the object and falls every frame. Each Update maps health
 * onto an animation clip's frame rate and a gradient colour, then tints the renderers. The
 * component removes itself once health reaches zero.
 */
using UnityEngine;

public class Asparagus : MonoBehaviour
{
	public Gradient WheatGratient;
	
	public AnimationClip theAnimator;

	public double healthIncreasePerDrop = .001;

	public double healthDecreasePerFrame = .1;

	public double health = .75;

	public double multiplyHealth = 2;

	void OnParticleCollision(GameObject other)
	{
		// Health only grows while it is below 1.01. The gain is scaled by Time.deltaTime, so it
		// depends on frame length and not only on how many drops land.
		if (health < 1.01)
			health += healthIncreasePerDrop*Time.deltaTime;
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		health -= healthDecreasePerFrame*Time.deltaTime;

		// With health 0.75 and multiplyHealth 2, the frame rate is 0.75*2*24+1 = 37.
		theAnimator.frameRate = (float)(health * multiplyHealth)*24+1;

		// Lerp clamps its third argument to 0..1, so health above 1 or below 0 picks an end colour
		// of the gradient.
		var time = Mathf.Lerp(0f,1f,(float)health);
		Color wheatcolor = WheatGratient.Evaluate(time);
		try
		{
			foreach (Material mat in GetComponent<Renderer>().materials)
			{
				mat.color = wheatcolor;
			}
		}
		catch(System.Exception missing) when (missing is MissingComponentException || missing is System.NullReferenceException)
		{
			// When reading the object's own renderer throws a missing-component or null-reference
			// exception, the children's renderers get the colour instead.
			Renderer[] children = gameObject.GetComponentsInChildren<Renderer>();
			foreach(Renderer childRenderer in children) {
				childRenderer.material.color = wheatcolor;
			}
		}
		if (health <= 0)
		{
			GetComponent<Animation>().Stop();
			// Destroy(this) removes only this component, so the GameObject stays and later Updates
			// no longer change its colour.
			Destroy(this);
		}

	}
}
