/*
 * Pushes the required Rigidbody along its own forward and right axes from the Vertical and
 * Horizontal input each physics step.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class FPSFlyerMousePhysics : MonoBehaviour {
  private Rigidbody myRigidbody;
	
  public float fwdForce = 6.0f;
  public float sideForce = 6.0f;	

  void Start() {
    myRigidbody = GetComponent<Rigidbody>();
  }

  void FixedUpdate()
  {
    // The force is applied every step, so speed keeps building unless drag or other forces balance
    // it.
    myRigidbody.AddForce(transform.forward * fwdForce * Input.GetAxis("Vertical"));
    myRigidbody.AddForce(transform.right * sideForce * Input.GetAxis("Horizontal"));
  }
}
