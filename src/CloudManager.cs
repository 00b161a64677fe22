/*
 * Keeps the clouds in CloudSpawn between minClouds and maxClounds. Below the minimum it spawns
 * every frame, and otherwise Random.Range(0, chance) <= 1 triggers a spawn. Each cloud is a random
 * prefab at a random point in the spawn box with a random uniform scale. It gets a
 * CloudMovementest linked back here, layer 11, cloudParent as parent and a Rain child.
 * CloudMovementest removes its object from CloudSpawn in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudManager : MonoBehaviour
{
	public List<GameObject> CloudPrefabs;

	public GameObject Rain;

	public Gradient cloudColourGrandant;

	public List<GameObject> CloudSpawn;

	public List<MyWindZone> windZones;

	public Transform cloudParent;

	public Transform rainParent;

	public int minClouds = 1;

	public int maxClounds = 10;

	public float minScale;

	public float maxScale;

	public float chance = 100f;

	public int spawnXSmall;

	public int spawnXBig;

	public int spawnYSmall;

	public int spawnYBig;

	public int spawnZSmall;

	public int spawnZBig;
	
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (CloudSpawn.Count < minClouds)
		{
			Spawn();
		}
		else if (Random.Range (0, chance) <= 1)
		{
			// The float range means chance 100 spawns on roughly one frame in a hundred.
			Spawn();
		}
	}

	void Spawn()
	{
		// Spawns only while the list holds fewer than maxClounds clouds.
		if (CloudSpawn.Count < maxClounds)
		{
			// The int overload excludes the upper bound, so the index falls within the prefab
			// list.
			int whichCloud = Random.Range(0,CloudPrefabs.Count);

			// The int overloads give whole-number coordinates and never reach the Big bounds.
			Vector3 pos = new Vector3(Random.Range(spawnXSmall,spawnXBig),Random.Range(spawnYSmall,spawnYBig),Random.Range(spawnZSmall,spawnZBig));
			GameObject cloud = Instantiate(CloudPrefabs[whichCloud], pos, Quaternion.identity);
			
			float scale = Random.Range(minScale,maxScale);
			cloud.transform.localScale = new Vector3(scale,scale,scale);		
			
			cloud.AddComponent<CloudMovementest>();
			// The movement component reads windZones and cloudColourGrandant through this
			// reference every Update.
			cloud.GetComponent<CloudMovementest>().myCloudManager = this;
			cloud.layer = 11;
			cloud.transform.parent = cloudParent;
			
			// Parenting the rain to the cloud lets the movement component find it with
			// GetComponentInChildren.
			GameObject newRain = Instantiate(Rain,cloud.transform);
			newRain.transform.localPosition = Vector3.zero;

			CloudSpawn.Add(cloud);
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		// Draws the spawn box in the editor, centred midway between the bounds and sized by their
		// differences.
		Gizmos.DrawWireCube(new Vector3((spawnXSmall+spawnXBig)/2f,(spawnYSmall+spawnYBig)/2f,(spawnZSmall + spawnZBig)/2f), new Vector3((spawnXBig-spawnXSmall),(spawnYBig-spawnYSmall),(spawnZBig-spawnZSmall)));
	}
}
