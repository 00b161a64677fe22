/*
 * Tints one cloud over a repeating 7-unit cycle that advances by slowSpeed each second. The cycle
 * position picks the tint from the gradient and also sets the emission rate of the child particle
 * system, so colour and particle density change together.
 */
using UnityEngine;

public class CloudToyCloudScript : MonoBehaviour
{
    public float cycle;
    public float maxDist;
    public float height;
    public Gradient cloudColourGrandant;
    public float slowSpeed = 0.08f;
    public CloudToyAssistant myCloudManager;
    Renderer rend;
    float spawnTime;
    private void Start()
    {
        StartUp();   
    }
    void StartUp()
    {
        rend = GetComponent<Renderer>();
        height = transform.position.y;
        spawnTime = Time.time;
        // Each cloud starts at a random point in the 0 to 7 cycle.
        cycle = Random.value * 7f;
    }
    private void OnDrawGizmosSelected()
    {
        Vector3 center = rend.bounds.center;
        float radius = rend.bounds.extents.magnitude;
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(center, radius);
    }
    // Update is called once per frame
    void Update()
    {
        //Fake sun cycle
        cycle += Time.deltaTime * slowSpeed;
        // Wrapping by subtraction keeps the cycle in the range 0 to 7.
        if (cycle > 7f)
            cycle -= 7f;

        float time = Mathf.Lerp(0, 1, cycle / 7f);
        Color cloudColour = cloudColourGrandant.Evaluate(time);
        gameObject.GetComponent<Renderer>().material.SetColor("_TintColor", cloudColour);

        //Adjust particles
        ParticleSystem particle = GetComponentInChildren<ParticleSystem>();
        ParticleSystem.EmissionModule emission = particle.emission;
        // The rate follows a triangle that peaks at cycle 3.75: 100 * 3.75 - 300 = 75. At cycle 3
        // or 4.5 it is 100 * 3 - 300 = 0.
        emission.rateOverTime = Mathf.Round(100f * (3.75f - System.Math.Abs(3.75f - cycle)) - (4 * 75));
    }
}
