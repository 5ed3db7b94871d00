/*
 * Plays one of three end-of-game music clips on the attached AudioSource, at a volume that Start
 * reads from the musicVolume preference. Play launches PlayRoutine. PlayRoutine leaves an
 * identical clip playing, fades out a different one first, and with randomStartTime may skip the
 * clip or delay it. FadeOut uses a DOTween volume fade to zero, stops the source, then restores
 * preferredAudioVolume, which Settings also updates when its slider moves.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MusicAudio : MonoBehaviour {

	public enum Sounds { None, PlayerWinning, PlayerLosing, PlayerDrawnGame }

	public AudioClip playerWinning;
	public AudioClip playerLosing;
	public AudioClip playerDrawnGame;

	private Sounds	currentClip		= Sounds.None;
	public float	clipVolume		= 1.0f;
	public float	preferredAudioVolume = 1.0f;

	public AudioClip GetClip (Sounds soundToPlay) {
		var clip = default(AudioClip);
		// Each lookup resets the play volume to full, so every clip plays at the source's current
		// volume.
		clipVolume = 1.0f;

		switch (soundToPlay) {
			case Sounds.PlayerWinning:			clip =	playerWinning;						break;
			case Sounds.PlayerLosing:			clip =	playerLosing;						break;
			case Sounds.PlayerDrawnGame:		clip =	playerDrawnGame;					break;
		}

		return clip;
	}

	public IEnumerator FadeOut (float fadeTime = 2.0f) {
		yield return GetComponent<AudioSource>().DOFade(0, fadeTime).WaitForCompletion();

		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().volume = preferredAudioVolume;		// set back to preferred volume so it sounds right when it is played again
	}

	private IEnumerator PlayRoutine (Sounds soundToPlay, bool randomStartTime) {
		bool playSound = true;

		if (randomStartTime) {
			// Random.value lies in 0 to 1, so with randomStartTime about half of the requests play
			// nothing.
			if (Random.value <= 0.5f) {
				playSound = false;
			}
		}

		if (GetComponent<AudioSource>().isPlaying) {
			if (soundToPlay == currentClip) {
				playSound = false;
			}
			else {
				// A different clip must finish fading before the new one starts; this waits the
				// default two seconds.
				yield return StartCoroutine(FadeOut());
			}
		}

		if (playSound) {
			if (randomStartTime) {
				// The delay is Random.value times 10 seconds; for example, 0.3 waits 3 seconds.
				yield return new WaitForSeconds(Random.value * 10);
			}

			currentClip = soundToPlay;
			GetComponent<AudioSource>().PlayOneShot(GetClip(soundToPlay), clipVolume);
		}
	}

	public void Play (Sounds soundToPlay, bool randomStartTime) {
		// When nothing is sounding, pending routines such as a random-start wait are cancelled.
		// While audio plays they keep running, so a fade in progress is not cut off at a lowered
		// volume.
		if (!GetComponent<AudioSource>().isPlaying) {
			StopAllCoroutines();
		}
		StartCoroutine(PlayRoutine(soundToPlay, randomStartTime));
	}

	// Use this for initialization
	void Start () {
		preferredAudioVolume = PlayerPrefs.GetFloat("musicVolume", 1.0f);
		print("musicVolume = " + preferredAudioVolume);
		GetComponent<AudioSource>().volume = preferredAudioVolume;
	}
	
	// Update is called once per frame
	void Update () {
	}

}
