using UnityEngine;

public class CurveChildren : MonoBehaviour
{
    public Transform Parent;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void CurveStart()
    {
        // Iterates only the direct children of this transform.
        foreach (Transform child in transform)
        {

        }
    }
}
