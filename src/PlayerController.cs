/*
 * Tracks the catcher's catches, level and coins from trigger contacts and shows them on screen.
 * Each catch adds seconds to GameController's timer and counts toward the next level, and every
 * balls4Cash catches a coroutine drops coins. FixedUpdate checks the level threshold, reports
 * score and achievement progress through Unity's Social API, and redraws the labels.
 * GameController reads coins, collectedObjects and level when the round ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using SmartLocalization.Concrete;

public class PlayerController : MonoBehaviour {

	public int level = 1;
	public int levelUp;
	public int collectedObjects = 0;
	public int spawnNCoins = 2;
	public int coins = 0;
	public int balls4Cash = 4;
	public int factorLevel = 4;
	
	public GameObject coinsUI;
	public GameObject levelUI;
	public GameObject livesUI;
	
	public Camera cam;
	public GameObject lvUp;
	public GameObject coin;
	
	public GameObject gameController;
	public GameController gameControllerScript;

	// Use this for initialization
	void Start () {
		if(!cam){
			cam = Camera.main;
		}
		
		if(!coinsUI){
			coinsUI = GameObject.Find("coins");
			
			
		}
		
		if(!levelUI){
			levelUI = GameObject.Find("level");
		}
		
		if(!lvUp){
			lvUp = GameObject.Find("levelUp");
		}
		
		if(!coin){
			coin = GameObject.Find("coin");
		}
		
		if(!gameController){
			gameController = GameObject.Find("gameController");
			gameControllerScript = gameController.GetComponent("GameController") as GameController;
		}
		
		lvUp.SetActive(false);
		updateUIValues();
	}
	
	private void updateUIValues(){
		
		coinsUI.guiText.text = coins + " Coins";
		levelUI.guiText.text = "Lv " + level;
		
	}
	
	void FixedUpdate () {
		
		// The threshold grows with level: with factorLevel 4, level 1 needs 8 catches and level 2
		// needs 12.
		levelUp = (2 + (level-1))*factorLevel;
		
		if(collectedObjects >= levelUp){
			level++;
			
			// Report to the social API.
			UnityEngine.Social.ReportScore(level, Config.Instance["GC_HI_LEVEL"], (bool success) => {
        	});
			
			// Progress is a percentage of a target level: at level 2 this gives 66.7, and at level
			// 4 it reaches 133.3.
			UnityEngine.Social.ReportProgress(Config.Instance["GCA_1"], (100.0f*level)/3.0f, (bool success) => {
        	});
			
			UnityEngine.Social.ReportProgress(Config.Instance["GCA_2"], (100.0f*level)/5.0f, (bool success) => {
        	});
			
			UnityEngine.Social.ReportProgress(Config.Instance["GCA_3"], (100.0f*level)/8.0f, (bool success) => {
        	});
			
			UnityEngine.Social.ReportProgress(Config.Instance["GCA_4"], (100.0f*level)/12.0f, (bool success) => {
        	});
			
			UnityEngine.Social.ReportProgress(Config.Instance["GCA_5"], (100.0f*level)/18.0f, (bool success) => {
        	});

			
			// Reset so each level's threshold counts catches from zero, which also restarts the
			// balls4Cash coin cycle.
			collectedObjects = 0;
			StartCoroutine(showLevelUp());
		}
		
		updateUIValues();
		
	}
	
	private IEnumerator spawnCoins () {
		
		yield return new WaitForSeconds(0.5f);
		
		
		
		for (int i=0; i < spawnNCoins; i++) {
			
			Vector3 upperCorner = new Vector3 (Screen.width, Screen.height, 0);
			Vector3 targetWidth = cam.ScreenToWorldPoint (upperCorner);
			float objectWidth = coin.renderer.bounds.extents.x;
			float maxWidth = targetWidth.x - objectWidth;
			
			// Coins fall from the gameController object's height, where the other objects also
			// spawn.
			Vector3 spawnPosition = new Vector3 (Random.Range (-maxWidth, maxWidth), gameController.transform.position.y, 0);
			Quaternion spawnRotation = Quaternion.identity;
			
			Instantiate (coin, spawnPosition, spawnRotation);

			yield return new WaitForSeconds (Random.Range (0.5f, 0.75f));
		}
	}
	
	private IEnumerator showLevelUp(){
		
		yield return new WaitForSeconds(0.5f);
		
		lvUp.SetActive(true);
		yield return new WaitForSeconds(1);
		lvUp.SetActive(false);
	}
	
	IEnumerator coinBlink(){
		
		// Three yellow-white cycles of 0.4 seconds each, 1.2 seconds in all.
		for(int i=0;i<3;i++) {
		
			coinsUI.guiText.color = Color.yellow;
			yield return new WaitForSeconds(0.2f);
			coinsUI.guiText.color = Color.white;
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	void OnTriggerEnter2D(Collider2D other){
		switch (other.tag) {
			
			case "object":
				// Play sound.
				audio.Play();
				gameControllerScript.timeLeft = gameControllerScript.timeLeft + 1;
				
				collectedObjects++;
				
				// With balls4Cash 4, coins drop on the 4th, 8th and later catches; balls4Cash must
				// not be 0, since integer modulo by zero throws.
				if((collectedObjects % balls4Cash) == 0){
					StartCoroutine(spawnCoins());
				}
				
				break;
			case "object2":
				// Play sound.
				audio.Play();
				// object2 is worth two extra seconds against one for object; both count as one
				// catch.
				gameControllerScript.timeLeft = gameControllerScript.timeLeft + 2;
				
				collectedObjects++;
				
				if((collectedObjects % balls4Cash) == 0){
					StartCoroutine(spawnCoins());
				}
				
				break;
			case "coin":
				StartCoroutine(coinBlink());
				audio.Play();
				coins++;
				break;
		}
	}
}
