/*
 * Keeps a plant's health, normally 0 to 1, and shows it by colouring every renderer in a from the
 * gradient each physics step. Health falls by healthDecreasePerSecond per second and rises by
 * healthIncreasePerDrop for each of sensor.collisions per step; below 0.05 the plant is dead and
 * frozen at 0.04. An object named "Prong" entering the trigger flips every child's active state.
 */
using System.Collections.Generic;
using UnityEngine;

public class Potatos : MonoBehaviour
{
    public Gradient colour;
    public Color color;
    public List<Color> imaterialColour;
    public Renderer[] a;
    public float health = .75f;
    public float healthDecreasePerSecond;
    public float healthIncreasePerDrop;
    public ColliderBroadcast sensor;
    public bool dead;
    // Use this for initialization
    void Start()
    {
        // Runs once, so an inspector value of 0.3 becomes 0.2 per collision.
        healthIncreasePerDrop = healthIncreasePerDrop / 1.5f;
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Prong")
        {
            print("harvest");
            foreach (Transform item in transform)
            {
                if (item.gameObject.activeInHierarchy)
                {
                    item.gameObject.SetActive(false);
                }
                else
                {
                    item.gameObject.SetActive(true);
                }      

            }
        }
    }
        void FixedUpdate ()
    {
        color = colour.Evaluate(health);
        for (int i = 0; i < a.Length; i++)
        {
            // Only a null-argument failure is caught and printed; the loop goes on to the next
            // renderer.
            try
            {
                a[i].material.color = color;
            }
            catch (System.ArgumentNullException e)
            {
                print(e);
            }

        }

        // The cap is applied before this step's change, so health can be above 1 until the next
        // step.
        if (health > 1)
        {
            health = 1;
        }
        if (!dead)
        {
            health -= healthDecreasePerSecond * Time.deltaTime;
            // Gains are not scaled by time: each counted collision adds the full amount per
            // physics step.
            health += sensor.collisions * healthIncreasePerDrop;
        }
       

        // Once dead, the block above stops running, so health stays at 0.04 and the colour stays
        // fixed.
        if (health < .05f)
        {
            dead = true;
            health = 0.04f;
        }
	}
}
