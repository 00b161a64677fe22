/*
 * Gives a wind zone a forward direction, turned randomly on start if random is set. Gusts fire by
 * chance each frame, scaling that direction for four frames.
 */
using UnityEngine;

public class MyWindZone : MonoBehaviour
{
    public float radius = 2;
    public Vector3 direction;
    public bool random = true;
    public float middleForce;
    public float outerForce;
    public float gustMulltiply = 1.5f;
    public float gustChance = 120;
    int gusting;
    // Start is called before the first frame update
    void Start()
    {
        RandRot();
    }

    void RandRot()
    {
        if (random)
        {
            // The integer Range excludes its maximum, so the angle runs from -179 to 178.
            transform.eulerAngles = new Vector3(0, Random.Range(-179, 179), 0);
            direction = transform.forward;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // A gust counts down 3, 2, 1, 0 over the following frames. At 0 the direction is reset to
        // forward.
        if (gusting != 0)
            gusting -= 1;
        if (gusting == 0)
            direction = transform.forward;
        // The chance is 1 in round(gustChance) each frame, so 120 gives 1 in 120. A gust during a
        // gust multiplies the direction again.
        if (Random.Range(0, Mathf.RoundToInt(gustChance)) == 4)
        {
            gusting = 4;
            direction *= gustMulltiply;
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
