/*
 * Merges every child mesh into one mesh on this object's MeshFilter. The object is moved to the
 * origin with no rotation while this runs, then put back where it was.
 */
using UnityEngine;

public class MeshCombine : MonoBehaviour
{
    public Mesh mAsset;

    public void CombineMeshes()
    {
        Quaternion oldRot = transform.rotation;
        Vector3 oldPos = transform.position;

        // With this object at the origin, each child's localToWorldMatrix gives its position and
        // rotation relative to this object.
        transform.rotation = Quaternion.identity;
        transform.position = Vector3.zero;

        print(name + " is combining meshes");
        // Cleared before the search, so this object's own MeshFilter is left out with any other
        // filter that has no mesh.
        GetComponent<MeshFilter>().sharedMesh = null;
        MeshFilter[] meshFilters = System.Array.FindAll(GetComponentsInChildren<MeshFilter>(), filter => filter.sharedMesh != null);
        // If mAsset is set, that mesh is overwritten. Otherwise a new mesh is created on each
        // call.
        Mesh mesh = mAsset ?? new Mesh();

        CombineInstance[] combine = new CombineInstance[meshFilters.Length];

        for (int i = 0; i < meshFilters.Length; i++)
        {
            // Only the first submesh of each child mesh is taken.
            combine[i].subMeshIndex = 0;
            combine[i].mesh = meshFilters[i].sharedMesh;
            combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
        }

        mesh.CombineMeshes(combine);

        GetComponent<MeshFilter>().sharedMesh = mesh;

        transform.rotation = oldRot;
        transform.position = oldPos;
    }
}
