/*
 * Lays out copies of a mesh tile along its right axis, or left when left is set, as children of
 * parent. Tile counts its calls in num, placing each copy num tile-widths away, and restarts the
 * count at 1 when the next slot is empty. ResetNum zeroes the count and DestroyWall deletes every
 * child of parent. Rotate and Flip reposition the tile by offsets taken from its mesh bounds.
 */
using UnityEngine;

public class TileComponent : MonoBehaviour
{
    public bool left;
    public Transform parent;
    public float scale = 1;
    int num;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void Tile()
    {
        Vector3 originalPosition = transform.position;
        Vector3 axis = left ? -transform.right : transform.right;
        Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
        // Full tile width; mesh extents.x 1 with scale 1 gives 2.
        float dist = mesh.bounds.extents.x * 2 * scale;
        num++;
        print("checking against " + transform.position + axis * dist);
        bool noneAtTarget = true;
        foreach (Transform item in parent)
        {
            // Only the one-width slot is checked; Vector3 equality here allows a tiny tolerance.
            if (item.position == transform.position + axis * dist)
            {
                noneAtTarget = false;
            }
        }
        // Example with dist 2: the first call finds +2 empty and places a copy there; the next
        // call finds +2 taken, keeps num at 2 and places at +4.
        if (noneAtTarget)
            num = 1;
        transform.position += axis * (dist * num);
        // Passing true keeps the copy's world position; the tile then returns to where it started.
        Instantiate(gameObject, parent, true);
        transform.position = originalPosition;
    }
    public void ResetNum()
    {
        num = 0;
    }
    public void DestroyWall()
    {
        // Children are destroyed while being iterated, so the outer loop repeats the pass until
        // none are left.
        while (parent.childCount != 0)
        {
            foreach (Transform item in parent)
            {
                DestroyImmediate(item.gameObject);
            }
        }
    }
    public void Rotate()
    {
        print("rot");
        Vector3 axis = left ? -transform.right : transform.right;
        Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
        float dist = mesh.bounds.extents.x * scale;
        float yAxis = mesh.bounds.extents.y * scale;

        // Shifts by half the width plus half of extents.y, turns 90 degrees about Y, then shifts
        // the same amount along the new axis; extents 1 and 0.2 give 1.1 each way.
        transform.position += axis * (dist + yAxis / 2);

        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(0, 90, 0));
        axis = left ? -transform.right : transform.right;
        transform.position += axis * (dist + yAxis / 2);

    }
    public void Flip()
    {
        Vector3 axis = left ? -transform.right : transform.right;
        Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
        float dist = mesh.bounds.extents.x;
        float yAxis = mesh.bounds.extents.y;

        // Ignores scale; extents 1 and 0.2 move the tile 2.2 along the axis.
        transform.position += axis * (dist * 2 + yAxis );
    }
}
