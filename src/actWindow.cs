using UnityEngine;

/// <summary>
/// Plays the window's click sound. Needs AudioSource.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class actWindow : MonoBehaviour {
	public void clicksound(){
		GetComponent<AudioSource> ().Play ();
	}
}
