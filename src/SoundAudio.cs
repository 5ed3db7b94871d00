/*
 * Plays sound effects selected by the Sounds enum on the attached AudioSource. GetClip maps each
 * value to its inspector-assigned clip, and values without a case, such as None, give null. Both
 * Play overloads then do nothing. The immediate overload layers clips with PlayOneShot, while the
 * delayed overload replaces the source's clip and schedules it. Start sets the source volume from
 * the effectsVolume preference, which Settings later changes directly on the source.
 */
using UnityEngine;

public class SoundAudio : MonoBehaviour {

	public enum Sounds { None, ButtonPress, Counter, Disaster, Swoosh, CardFlip, CardDrop, DiceRoll, DiceShake, CardsShuffle, 
						HostageKill, HostageSave, GameWon, BusStop, BusMove, BusCrash }

	public AudioClip buttonPress;
	public AudioClip counterChange;
	public AudioClip disaster;
	public AudioClip swoosh;
	public AudioClip cardFlip;
	public AudioClip cardDrop;
	public AudioClip diceShake;
	public AudioClip cardsShuffle;
	public AudioClip hostageKill;
	public AudioClip hostageSave;
	public AudioClip gameWon;
	public AudioClip busMoving;
	public AudioClip busStopping;
	public AudioClip busCrash;
	
	/// <summary>
	/// DiceRoll has no case, so it returns null and plays nothing.
	/// </summary>
	public AudioClip GetClip (Sounds soundToPlay) {
		var clip = default(AudioClip);

		switch (soundToPlay) {
			case Sounds.ButtonPress:			clip =	buttonPress;						break;
			case Sounds.Counter:				clip =	counterChange;						break;
			case Sounds.Disaster:				clip =	disaster;							break;
			case Sounds.Swoosh:					clip =	swoosh;								break;
			case Sounds.CardFlip:				clip =	cardFlip;							break;
			case Sounds.CardDrop:				clip =	cardDrop;							break;
			case Sounds.DiceShake:				clip =	diceShake;							break;
			case Sounds.CardsShuffle:			clip =	cardsShuffle;						break;
			case Sounds.HostageKill:			clip =	hostageKill;						break;
			case Sounds.HostageSave:			clip =	hostageSave;						break;
			case Sounds.GameWon:				clip =	gameWon;							break;
			case Sounds.BusStop:				clip =	busStopping;						break;
			case Sounds.BusMove:				clip =	busMoving;							break;
			case Sounds.BusCrash:				clip =	busCrash;							break;
		}

		return clip;
	}

	public void PlayButtonSound () {
		// Takes no arguments, so it can be wired to a UI button event.
		Play(Sounds.ButtonPress);
	}

	public void Play (Sounds soundToPlay) {
		AudioClip clip = GetClip(soundToPlay);
		if (clip != null) {
			// PlayOneShot lets several effects overlap on one source. A scale of 1.0 plays the
			// clip at the source's current volume.
			GetComponent<AudioSource>().PlayOneShot(clip, 1.0f);
		}
	}

	public void Play (Sounds soundToPlay, float delay) {
		AudioClip clip = GetClip(soundToPlay);
		if (clip != null) {
			// PlayDelayed plays the source's own clip, so that clip is assigned first, replacing
			// whatever an earlier delayed call set.
			GetComponent<AudioSource>().clip = clip;
			GetComponent<AudioSource>().PlayDelayed(delay);
		}
	}

	// Use this for initialization
	void Start () {
		// With no stored preference, effects play at full volume 1.0.
		float preferredAudioVolume = PlayerPrefs.GetFloat("effectsVolume", 1.0f);
		print("effectsVolume = " + preferredAudioVolume);
		GetComponent<AudioSource>().volume = preferredAudioVolume;
	}
	
	// Update is called once per frame
	void Update () {
	}

}
