/*
 * Moves the player from the arrow keys, relative to the camera's facing, with damped motion, a
 * fixed height of 25 and x and z kept within 50 to 350. Velocity and angularVelocity are per-frame
 * displacements built from input, capped, applied, then scaled down, so movement eases out after
 * the keys are released. A collision with an object on layer 12 or 13 zeroes all motion, drains
 * the Power gauge and stops input handling until a collision ends. Start runs a short coroutine
 * that toggles the body's physics mode before the umbrella follower is switched on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;

public class PlayerMain : MonoBehaviour
{
    public float moveSpeed = 5.0f;
    public float turnSpeed = 10.0f;
    public float extraSlowForwards = 0.5f;
    public float maxForwards = 5.0f;
    public float extraSlowTurn = 0.5f;
    public float maxTurn = 20.0f;
    public Follow umbrellas;
    public Vector3 velocity = Vector3.zero;
    public float angularVelocity = 0;
    public Transform MainCamera;
    public Rigidbody playerBody;
    public GameObject[] colliding;
    /// <summary>
    /// Set by a layer 12/13 collision and cleared by any collision exit; while true, Update applies
    /// no input or height lock, only the bounds clamp.
    /// </summary>
    bool hiting;

    // Use this for initialization
    void Start()
    {
        playerBody = GetComponent<Rigidbody>();
        StartCoroutine(KeepStill());
    }
    /// <summary>
    /// Every two frames the body goes non-kinematic, kinematic, then non-kinematic again, and only
    /// after that is the umbrella Follow enabled.
    /// </summary>
    IEnumerator KeepStill()
    {
        yield return null;
        yield return null;
        playerBody.isKinematic = false;
        yield return null;
        yield return null;
        playerBody.isKinematic = true;
        yield return null;
        yield return null;
        playerBody.isKinematic = false;
        umbrellas.enabled = true;
    }
    void Update()
    {
        if (!hiting)
        {
            if (Input.GetKey(KeyCode.UpArrow))
            {
                // Adds moveSpeed per second along the camera's forward; at 60 fps each held frame
                // adds about 0.083.
                velocity += MainCamera.forward * Time.deltaTime * moveSpeed;
            }

            if (Input.GetKey(KeyCode.DownArrow))
            {
                velocity += MainCamera.forward * moveSpeed * Time.deltaTime * -1;
            }
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                // Holding Space turns the arrow keys from sideways movement into turning about Y.
                if (!Input.GetKey(KeyCode.Space))
                {
                    velocity += MainCamera.right * moveSpeed * Time.deltaTime * -1;
                }
                else
                {
                    angularVelocity += -turnSpeed * Time.deltaTime;
                    string myString = "Sam is the best";
                    myString.EndsWith("t");
                }
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                if (!Input.GetKey(KeyCode.Space))
                {
                    velocity += MainCamera.right * moveSpeed * Time.deltaTime;
                }
                else
                {
                    angularVelocity += turnSpeed * Time.deltaTime;
                }
            }


            // Caps the per-frame step at maxForwards units, before it is added to the position.
            velocity = Vector3.ClampMagnitude(velocity, maxForwards);
             
            // Velocity is added without deltaTime because it already holds a per-frame step; with
            // damping 0.5 and Up held at 60 fps it settles near 0.167 units per frame (s = 0.083 +
            // 0.5 s).
            transform.position += velocity;
            angularVelocity = Mathf.Clamp(angularVelocity, -maxTurn, maxTurn);
            transform.eulerAngles += new Vector3(0, angularVelocity);
            // Damping runs after the move, so the remaining half carries into next frame's step
            // and fades once the keys are released.
            velocity *= extraSlowForwards;
            angularVelocity *= extraSlowTurn;
            transform.position = new Vector3(transform.position.x, 25, transform.position.z);
        }
        // Runs every frame, even while hiting, so the player never leaves the 50 to 350 square in
        // x and z.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, 50, 350), transform.position.y, Mathf.Clamp(transform.position.z, 50, 350));
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.layer == 12 || col.gameObject.layer == 13)
        {
            print(col.gameObject.name);
            playerBody.velocity = Vector3.zero;
            GameObject.Find("Power").GetComponent<Power>().Hit();
            velocity = Vector3.zero;
            angularVelocity = 0;
            hiting = true;
        }
    }
    /// <summary>
    /// Fires for any collision ending, not only layer 12 or 13, and clears both the manual and the
    /// Rigidbody motion.
    /// </summary>
    private void OnCollisionExit(Collision col)
    {
        velocity = Vector3.zero;
        angularVelocity = 0;
        playerBody.velocity = Vector3.zero;
        playerBody.angularVelocity = Vector3.zero;
        hiting = false;
    }
}
