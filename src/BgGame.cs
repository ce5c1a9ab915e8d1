/*
 * Scales the background once at start so that its on-screen size, measured through the camera,
 * covers the screen plus 15 percent. It then logs the measured numbers.
 */
using UnityEngine;

public class BgGame : MonoBehaviour {
	
	public Camera cam;
	// Use this for initialization
	void Start () 
	{
		Vector3 pointA = cam.WorldToScreenPoint (renderer.bounds.center);
		Vector3 pointB = cam.WorldToScreenPoint (renderer.bounds.center + renderer.bounds.size);

		Vector3 scale = new Vector3(Screen.width/( pointB.x-pointA.x), Screen.height/ ( pointB.y-pointA.y), 1);

		// Adds 15 percent on each axis, so a scale of 2.0 becomes 2.3.
		gameObject.transform.localScale = new Vector3(scale.x + scale.x*15/100, scale.y + scale.y*15/100, 1);
		Debug.Log("BG: "+renderer.bounds.size.x + "x" + renderer.bounds.size.y);
		Debug.Log("BG P: "+pointA.x + "x" + pointA.y);
		Debug.Log("BG P1: "+pointB.x + "x" + pointB.y);
		Debug.Log("BG S: " + (scale.x + scale.x*15/100) + "x" + (scale.y + scale.y*15/100));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
