using UnityEngine;

public class CanvasScaleElementPer : MonoBehaviour
{
	public float wayDownScreen;

	public float wayAcrossScreen;

	public float smaller;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update ()
	{
		// Position is a screen fraction divided by smaller, which must not be zero.
		transform.position = new Vector3(wayAcrossScreen*Screen.width/smaller,wayDownScreen*Screen.height/smaller);
	}
}
