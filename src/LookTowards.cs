/*
 * Lowers this object by fallSpeed each physics step until it drops below targetHeight. After that
 * the fall stops for good, and the object turns towards the target every step.
 */
using UnityEngine;

public class LookTowards : MonoBehaviour
{   
    public Transform target;

    // Rotation Speed
    public float speed;

    public float targetHeight;

    public float fallSpeed;

    private bool done;

    private bool lookingAt;

    public float smoothTime = 0.3F;
    private Vector3 velocity = Vector3.zero;

    void FixedUpdate()
    {
        if (done == false)
        {
            if (transform.position.y >= targetHeight)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - fallSpeed, transform.position.z);
            }
            else
            {
                done = true;
            }
        }
        // Determine which direction to rotate towards
        Vector3 targetDirection = target.position - transform.position;

        Quaternion targetRotation = Quaternion.LookRotation(targetDirection);

        // The lerp factor is a fraction of the remaining angle. For example, speed 2 with a 0.02
        // step covers 4 percent per step.
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, speed * Time.deltaTime);
    }
}
