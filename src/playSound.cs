/*
 * Plays this object's sound whenever something tagged Player collides with it.
 */
using UnityEngine;

public class playSound : MonoBehaviour {
	
	void OnCollisionEnter2D(Collision2D other) {
		
		if(other.gameObject.tag == "Player"){
			audio.Play ();
		}
	}
}
