using UnityEngine;

/// <summary>
/// Background music kept across scene loads; a second one that a reloaded scene brings destroys itself.
/// </summary>
public class GameMusic : MonoBehaviour {
	
	public static GameMusic Instance;
	
	void Awake () {
		if (Instance != null && Instance != this) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		audio.Play();
	}
	
	public void StopMusic () {
		audio.Stop();
	}
	
	public void PlayMusic () {
		if (!audio.isPlaying) {
			audio.Play();
		}
	}
}
