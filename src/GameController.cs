/*
 * Runs one timed round: a countdown that ends the round, a coroutine that drops random objects
 * across the screen width until then, and the end-of-round screens. When the countdown reaches
 * zero, gameOver stops the spawn loop, which then shows the game-over text, then the buttons, and
 * adds the round's results to totals stored in PlayerPrefs. PlayerController adds time to timeLeft
 * on each catch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using SmartLocalization.Concrete;

public class GameController : MonoBehaviour {
	
	public GameObject[] objectGame;
	public Camera cam;
	public GameObject timer;
	public GameObject gameOverText;
	public GameObject restartButton;
	public GameObject menuButton;
	
	public GameObject player;
	public PlayerController playerController;
	
	public bool gameOver;
	public int goals;
	
	private float maxWidth;
	
	public float timeLeft = 30;
	

	private void OnEnable() 
	{
		// Checking if the GameMusic Instance exist.
		if (GameMusic.Instance != null)
		{
			// Stoping the Music.
			GameMusic.Instance.StopMusic();
		}
	}
	private void OnDisable() 
	{
		// Checking if the GameMusic Instance exist.
		if (GameMusic.Instance != null)
		{
			// Resume the Music.
			GameMusic.Instance.PlayMusic();
		}
	}

	void Start () {

				// get main camera if it hasn't been assigned
				if (!cam) {
						cam = Camera.main;
				}
			
				if (!timer) {                
						timer = GameObject.Find ("time");
				}
				
				// Only objects found by name here are hidden at start; ones assigned in the
				// inspector keep their scene state.
				if(!gameOverText){
					gameOverText = GameObject.Find("gameOver");
					gameOverText.SetActive(false);
					
				}
				
				if(!restartButton){
					restartButton = GameObject.Find ("restartButton");
					restartButton.SetActive(false);
				}
				
				if(!menuButton){
					menuButton = GameObject.Find ("menuButton");
					menuButton.SetActive(false);
				}
				
				if(!player){
				player = GameObject.Find ("player");
				playerController = player.GetComponent("PlayerController") as PlayerController;
				}
				
				StartCoroutine (Spawn ());
		}

		/// <summary>
		/// Adds this round's coins, catches and goals to the stored totals, and absent keys read as
		/// 0. Level is kept as the highest reached, not summed.
		/// </summary>
		private void updatePlayerStats(){
			
			int goalsAux = PlayerPrefs.GetInt("goals");
			int savedGoalsAux = PlayerPrefs.GetInt("savedGoals");
			int levelAux = PlayerPrefs.GetInt("level");
			int coinsAux = PlayerPrefs.GetInt("coins");
			
			coinsAux = coinsAux + playerController.coins;
			savedGoalsAux = savedGoalsAux + playerController.collectedObjects;
			goalsAux = goalsAux + goals;
			
			if(playerController.level > levelAux){
				levelAux = playerController.level;
			}
			
			// Set.
	    	PlayerPrefs.SetInt("goals", goalsAux);
			PlayerPrefs.SetInt("level", levelAux);
			PlayerPrefs.SetInt("coins", coinsAux);
			PlayerPrefs.SetInt("savedGoals", savedGoalsAux);

		}

		void FixedUpdate () {
				
				if (!gameOver) {
						timeLeft -= Time.deltaTime;
						
						if (timeLeft < 0) {
								gameOver = true;
								timeLeft = 0;
						}
						// For example, 29.6 seconds left shows as 30 Secs.
						timer.guiText.text = Mathf.RoundToInt (timeLeft) + " Secs";

				}
		}
		
		IEnumerator Spawn () {
				yield return new WaitForSeconds(2);

				// gameOver is checked once per spawn, so the loop only notices it after the
				// current wait of one to two seconds ends.
				while (!gameOver) {
					
					// Se elige qué objeto spawnear.
					GameObject objToSpawn = objectGame[Random.Range(0, objectGame.Length)];
					
					// Se genera la posición de spawn aleatoria.
					Vector3 upperCorner = new Vector3 (Screen.width, Screen.height, 0);
					Vector3 targetWidth = cam.ScreenToWorldPoint (upperCorner);
					float objectWidth = objToSpawn.renderer.bounds.extents.x;
					// Inset by the object's half-width so a spawned object never hangs past either
					// screen edge.
					maxWidth = targetWidth.x - objectWidth;
		
					Vector3 spawnPosition = new Vector3 (Random.Range (-maxWidth, maxWidth), transform.position.y, 0);
					Quaternion spawnRotation = Quaternion.identity;
					
					Instantiate (objToSpawn, spawnPosition, spawnRotation);

					yield return new WaitForSeconds (Random.Range (1f, 2f));
				}
				gameOverText.SetActive(true);
				yield return new WaitForSeconds(2);
				
				restartButton.SetActive(true);
				menuButton.SetActive(true);
				
				// Runs once per round, after the buttons appear.
				updatePlayerStats();
		}
		void OnGUI () {
}

}
