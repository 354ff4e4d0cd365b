/*
 * Escape toggles a quit-confirmation panel and freezes time only when the game was not already
 * paused. psCheck records that case, so closing the panel by Escape or Resume leaves an existing
 * pause in place.
 */
using UnityEngine;

public class PreCloseScreen : MonoBehaviour {
	public string rateUrl;
	public GameObject PreClose;
	public static PauseMenuOne pauseMen;
	public static bool isPreclose;
	/// <summary>
	/// While true, Escape does nothing.
	/// </summary>
	public static bool isWaitAd = false;
	public bool psCheck = false;
	public void Quito(){
		Application.Quit ();
	}
	public void rateClick(){
		Application.OpenURL (rateUrl);
	}
	public void Resume(){
		PreClose.SetActive (false);
		isPreclose = false;
		if (!psCheck) {
			PauseMenuOne.Paused = false;
			Time.timeScale = 1;
		}
	}
	void Update(){
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!isWaitAd) {
				if (!isPreclose) {
					PreClose.SetActive (true);
					isPreclose = true;
					if (!PauseMenuOne.Paused) {
						Time.timeScale = 0;
						PauseMenuOne.Paused = true;
						psCheck = false;
					} else {
						psCheck = true;
					}
				} else {
					PreClose.SetActive (false);
					isPreclose = false;
					if (!psCheck) {
						PauseMenuOne.Paused = false;
						Time.timeScale = 1;
					}
				}
			}
		}
	}
}
