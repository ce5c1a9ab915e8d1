/*
 * Moves this object sideways to follow the mouse, keeping it fully on screen at a fixed height.
 */
using UnityEngine;

public class CatcherController : MonoBehaviour {

	public Camera cam;
	private float maxWidth;
	
	// Use this for initialization
	void Start () {
		if(!cam){
			cam = Camera.main;
		}
		Vector3 upperCorner = new Vector3(Screen.width, Screen.height, 0);
		Vector3 targetWidth = cam.ScreenToWorldPoint(upperCorner);
		float playerWidth = renderer.bounds.extents.x;
		// The half-width inset keeps the sprite's edge at the screen edge, and the clamp range is
		// symmetric about world x zero.
		maxWidth = targetWidth.x - playerWidth;
	}
	
	void FixedUpdate () {
		
		Vector3 playerPosition = cam.ScreenToWorldPoint(Input.mousePosition);
 		playerPosition = new Vector3(playerPosition.x, transform.position.y, 0.0f);
			 
		float inGameWidth = Mathf.Clamp(playerPosition.x, -maxWidth, maxWidth);
			 
		playerPosition = new Vector3(inGameWidth, playerPosition.y, playerPosition.z);
		transform.position = playerPosition;
	}
}
