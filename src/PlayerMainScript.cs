/*
 * Moves the object each frame from the Horizontal and Vertical input axes, turned into world space
 * by the camera, at walkSpeed units per second, and keeps x within 0 to 397 and z within 0 to 400.
 * Every collision it enters, whatever the object, calls Hit on the Power component found on
 * "Power".
 */
using UnityEngine;

public class PlayerMainScript : MonoBehaviour
{
    public Transform cam;
    CharacterController controller;
    public float walkSpeed = 6.0f;
    public float jumpSpeed = 8.0f;
    public float runSpeed = 8.0f;
    public float gravity = 20.0f;
    private Vector3 moveDirection = Vector3.zero;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        // The input is rotated by the camera's full rotation, so a tilted camera gives the step a
        // vertical part.
        moveDirection = cam.TransformDirection(moveDirection);
        moveDirection *= walkSpeed;
        transform.position += moveDirection * Time.deltaTime;
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, 0, 397), transform.position.y, Mathf.Clamp(transform.position.z, 0, 400));

    }

    private void OnCollisionEnter(Collision col)
    {
        print(col.gameObject.name);
        GameObject.Find("Power").GetComponent<Power>().Hit();
    }
}
