/*
 * Shows the lifetime totals that GameController saves to PlayerPrefs at the end of each round,
 * reading them once when the scene starts.
 */
using UnityEngine;

public class menuController : MonoBehaviour {
	
	public GameObject goals;
	public GameObject savedGoals;
	public GameObject coins;
	public GameObject level;	


		// Use this for initialization
		void Start () {
				if (!level) {
						level = GameObject.Find ("statsNLevel");
				}
		
				if (!coins) {
						coins = GameObject.Find ("statsNCoins");
				}
		
				if (!savedGoals) {
						savedGoals = GameObject.Find ("statsNSaved");
				}
		
				if (!goals) {
						goals = GameObject.Find ("statsNGoals");
				}
		
				updatePlayerStats ();
		
		}
		
		/// <summary>
		/// Missing keys read as 0, so a first launch shows zeros.
		/// </summary>
		void updatePlayerStats () {
				goals.guiText.text = PlayerPrefs.GetInt("goals") + "";
				savedGoals.guiText.text = PlayerPrefs.GetInt("savedGoals") + "";
				level.guiText.text = PlayerPrefs.GetInt("level") + "";
				coins.guiText.text = PlayerPrefs.GetInt("coins") + "";
		
		}
		
		void OnGUI () {
				
		}
}
