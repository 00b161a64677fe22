using UnityEngine;

public class Follow : MonoBehaviour
{
    public Transform toFollow;
    public bool pX;
    public bool pY;
    public bool pZ;
    public bool rotate;
    Vector3 offPos;
    // Start is called before the first frame update
    void Start()
    {
        // The offset is captured once, so later moves keep the starting distance on each followed
        // axis.
        offPos = transform.position - toFollow.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Axes whose flag is false keep this object's own coordinate.
        transform.position = new Vector3(pX ? (toFollow.position.x + offPos.x) : transform.position.x, pY ? (toFollow.position.y + offPos.y) : transform.position.y, pZ ? (toFollow.position.z + offPos.z) : transform.position.z);
        transform.eulerAngles = rotate ? toFollow.eulerAngles : transform.eulerAngles;
    }
}
