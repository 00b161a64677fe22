using UnityEngine;

public class ColliderBroadcast : MonoBehaviour
{
    public int collisions;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnParticleCollision(GameObject other) {
        // Counts the particle hits since the last LateUpdate.
        ++collisions;
        print(other.name);
    }

    void LateUpdate()
    {
        // Cleared every frame after Update, so collisions only holds the count for the current
        // frame.
        collisions = 0;
    }
}
