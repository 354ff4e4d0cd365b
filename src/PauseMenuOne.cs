/*
 * Pause zeroes the time scale and swaps the player UI for the pause panel, and Resume reverses it.
 * The static Paused flag is shared with PreCloseScreen, and Start resets both on scene load.
 */
using UnityEngine;

public class PauseMenuOne : MonoBehaviour {
	public GameObject UIPlayer;
	public GameObject PauseMain;
	public actWindow sfx;
	public static bool Paused;
	void Awake(){
		if (GameObject.Find ("AdmobAndSoOn")) {
			PreCloseScreen.pauseMen = this;
		}
	}
	void Start(){
		Time.timeScale = 1;
		Paused = false;
	}
	public void Pause(){
		sfx.clicksound ();
		Time.timeScale = 0f;
		UIPlayer.SetActive (false);
		PauseMain.SetActive (true);
		Paused = true;
	}
	public void Resume(){
		Paused = false;
		sfx.clicksound ();
		Time.timeScale = 1;
		UIPlayer.SetActive (true);
		PauseMain.SetActive (false);
	}
	void Update(){

	}
}
