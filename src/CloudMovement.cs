/*
 * Drives one cloud through its life. Each frame it makes sure a gravity-free Rigidbody exists and
 * pushes the cloud with every wind zone in range. It then advances cycle, colours the cloud from
 * the manager's gradient, sets the child rain rate and holds the cloud at its start height above
 * what a downward ray hits. At cycle 7 the cloud is destroyed, and OnDestroy takes it out of the
 * manager's list.
 */
using System;
using UnityEngine;

public class CloudMovement : MonoBehaviour
{
	public CloudManager myCloudManager;

	public float slowSpeed = 0.08f;

	public float cycle;
	
	public float maxDist;

	public float height;
	
	private Rigidbody myRigidBody;

	private Renderer rend;

	// Use this for initialization
	void Start ()
	{
		StartUp();
	}
	
	void StartUp()
	{
		rend = GetComponent<Renderer>();
		// The starting y becomes the height kept above the ground.
		height = transform.position.y;
	}

	void OnDrawGizmosSelected ()
	{
		// Gizmos also draw in the editor before Start has run.
		rend = GetComponent<Renderer>();
		Vector3 central = rend.bounds.center;
		float radius = rend.bounds.extents.magnitude;
		
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(central, radius);
	}

	Vector3 GetRandomPositionInside()
	{
		Vector3 central = rend.bounds.center;
		float radius = rend.bounds.extents.magnitude;

		Vector3 randomPos = new Vector3(UnityEngine.Random.Range(-radius,radius), 0, UnityEngine.Random.Range(-radius,radius));
		randomPos += central;
		return randomPos;
	}

	// Update is called once per frame
	void Update ()
	{
		// The Rigidbody is added on the first Update if missing, with mass equal to three times
		// the x scale, so scale 2 gives mass 6.
		if (!GetComponent<Rigidbody>())
		{
			gameObject.AddComponent<Rigidbody>();
			myRigidBody = GetComponent<Rigidbody>();
			myRigidBody.useGravity = false;
			myRigidBody.mass = transform.localScale.x * 3;
			myRigidBody.drag = 0.15f;
		}
		foreach (MyWindZone wind in myCloudManager.windZones)
		{
			float distance = Vector3.Distance(transform.position, wind.transform.position);
			if(distance <= wind.radius){
				// At a zone's centre the force is outerForce and at its edge it is middleForce.
				// Halfway out it is their average.
				float percentage = distance / wind.radius;
				GetComponent<Rigidbody>().AddForce ((wind.outerForce + ((wind.middleForce - wind.outerForce) * percentage)) * wind.direction);
			}
		}

		// With slowSpeed 0.08, cycle reaches 7 after about 87.5 seconds.
		cycle += Time.deltaTime * slowSpeed;
		float time = Mathf.Lerp(0f,1f,cycle/7);
		Color thecolor = myCloudManager.cloudColourGrandant.Evaluate(time);
		
		gameObject.GetComponent<Renderer>().material.color = thecolor;

		ParticleSystem rain = GetComponentInChildren<ParticleSystem>();
		ParticleSystem.EmissionModule emission = rain.emission;
		// The rate rises linearly from 0 at cycle 0 to about 500 at cycle 3.75, then falls to
		// about 67 at cycle 7.
		emission.rateOverTime = Mathf.Round(133.333f*(15f/4 - Math.Abs(15f/4 - cycle)));
		
		
		// Destruction takes effect at the end of the frame, so the rest of this Update still runs.
		if (cycle >= 7)
		{
			Destroy(gameObject);
			Destroy(this);
		}

		Ray checkRay = new Ray(transform.position, Vector3.down);
		RaycastHit hit;
		// The ray length equals the current y, so it reaches down to world y = 0.
		if (Physics.Raycast(checkRay,out hit,transform.position.y, 11))
		{
			// On a hit the cloud sits height above the hit point, and with no hit it returns to y
			// = height.
			transform.position = new Vector3(transform.position.x, hit.point.y + height,transform.position.z);
			Debug.DrawRay (transform.position,Vector3.down,Color.green,transform.position.y-hit.point.y);
		}
		else
		{
			transform.position = new Vector3(transform.position.x,height,transform.position.z);
			Debug.DrawRay (transform.position, Vector3.down,Color.white,transform.position.y*(1/transform.localScale.y));
		}
	}

	void OnDestroy()
	{
		myCloudManager.CloudSpawn.Remove(this.gameObject);
	}
}
