/*
 * Each frame, scales this transform uniformly so that a width by height reference fits the given
 * screen proportions, using the smaller factor.
 */
using UnityEngine;

public class CanvasScaleElement : MonoBehaviour 
{

	public float width;
	public float height;

	public float xProportion;
	public float yProportion;

	public float x;
	public float y; 

	// Update is called once per frame
	void Update () {
		print (Screen.width);
		x = ((Screen.width*xProportion)/width);
		y = ((Screen.height*yProportion)/height);
		// Example: a 1920x1080 screen, proportions 1 and reference 960x720 give x=2 and y=1.5, so
		// the scale is 1.5. The two-argument Vector3 sets the z scale to 0.
		if (x < y) {
			transform.localScale = new Vector3(x,x);
		} else {
			transform.localScale = new Vector3(y,y);
		}
	}
}
