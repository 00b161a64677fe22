using UnityEngine;

/// <summary>
/// Holds no fields or logic; Start and Update do nothing.
/// </summary>
public class RainSystem : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
