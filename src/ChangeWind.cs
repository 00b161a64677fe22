/*
 * Gives a transform a random starting rotation, then turns its Euler angles by a fixed step every
 * frame. The horizontal part of its forward direction, scaled by multiply, becomes the clouds'
 * maximum velocity.
 */
using UnityEngine;

public class ChangeWind : MonoBehaviour
{
	public CloudsToy _cloudsToy;

	public float multiply;
	
	public float changemax;

	public float changeMultiply;

	public Transform calabrate;

	public Vector3 velocity;

	public float slow;

	public float maxDecrees;

	private Vector3 StartRotation;

	// Use this for initialization
	void Start ()
	{
		calabrate.rotation = Random.rotation;
		StartRotation = calabrate.eulerAngles;
		velocity = new Vector3
		(
			Random.Range(-changemax,changemax),
			Random.Range(-changemax,changemax),
			Random.Range(-changemax,changemax)).normalized * changeMultiply;
		print (velocity);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// velocity is renormalised here, so only its direction matters. Each frame adds
		// changeMultiply along it, no matter how long the frame was.
		calabrate.eulerAngles += velocity.normalized*changeMultiply;
		// y is dropped before normalising, so the result is horizontal with length multiply. A
		// forward that points straight up or down gives a zero vector.
		_cloudsToy.MaximunVelocity = new Vector3(calabrate.forward.x,0,calabrate.forward.z).normalized*multiply;
		print("TOTALLY \n robin is the champion");
	}
}
