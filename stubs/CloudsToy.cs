// Replacement for the CloudsToy asset: only the wind that src/ sets. Each frame it carries every
// direct child cloud of its object along MaximunVelocity.
using UnityEngine;

public class CloudsToy : MonoBehaviour
{
	public Vector3 MaximunVelocity;

	void Update()
	{
		foreach (Transform cloud in transform)
			cloud.position += MaximunVelocity * Time.deltaTime;
	}
}
