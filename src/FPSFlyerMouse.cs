/*
 * Moves the required CharacterController from the Horizontal and Vertical axes, relative to this
 * object's facing, at speed units per second.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class FPSFlyerMouse : MonoBehaviour {
  private CharacterController controller;
  private CollisionFlags flags;

  public float speed = 6.0f;
	
  private Vector3 moveDirection = Vector3.zero;
	
  void Start()
  {
    controller = GetComponent<CharacterController>();
  }

  void FixedUpdate() {
    moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
    // TransformDirection turns the input into world space, so a tilted transform also moves
    // vertically.
    moveDirection = transform.TransformDirection(moveDirection);
    moveDirection *= speed;

    // Time.deltaTime read inside FixedUpdate returns the fixed timestep.
    flags = controller.Move(moveDirection * Time.deltaTime);
  }
}
