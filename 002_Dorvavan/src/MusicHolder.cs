using UnityEngine;

/// <summary>
/// Plays the chosen song on its AudioSource while music is on. GuiHolder and iTopbar send it
/// ChangeSong after they change AppController.songIndex; TurnMusic switches its AudioSource.
/// </summary>
public class MusicHolder : MonoBehaviour {

	public AudioClip[] Songs;

	void Start() {
		audio.enabled = AppController.musicActive;
		ChangeSong();
	}

	void ChangeSong() {
		audio.clip = Songs[AppController.songIndex];
		if (AppController.musicActive)
			audio.Play();
	}
}
