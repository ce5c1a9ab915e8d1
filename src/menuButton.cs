/*
 * Swaps to the pushed texture while hovered and loads the MenuMain scene on click.
 */
using UnityEngine;

public class menuButton : MonoBehaviour {
	
	public Texture2D buttonNormal;
	public Texture2D buttonPushed;
	
	private void OnMouseEnter () {
		guiTexture.texture = buttonPushed;
		
	}
	private void OnMouseExit () {
		guiTexture.texture = buttonNormal;
	}
	
	private void OnMouseDown () {
		Application.LoadLevel("MenuMain");		
	}
}
