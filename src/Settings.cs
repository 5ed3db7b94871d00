/*
 * Drives the options panel. On each enable it copies PlayerPrefs into the tutorial and expansion
 * button labels and the two volume sliders, and its handlers write changes back to PlayerPrefs.
 * The slider scripts call the volume handlers on pointer release, and those handlers also push the
 * value straight into the live music and effects AudioSources. The button labels double as state,
 * so the toggle handlers compare label text to decide which way to flip. Turning the tutorial back
 * on during GamePlay offers a restart through a dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class Settings : MonoBehaviour {

	public GameObject tutorialButton;
	public GameObject expansionsButton;
	public GameObject musicVolumeSlider;
	public GameObject effectsVolumeSlider;
	public GameObject musicAudio;
	public GameObject effectsAudio;
	public GameObject buttonAudio;
	public GameObject tutorialReenableDialog;
	public GameObject privacyDialog;
	
	void OnEnable () {
		Debug.Log("Settings enabled");

		// A missing key counts as 1, so the tutorial is offered by default; the expansions offer
		// below defaults to 0, which means off.
		bool offerTutorial = PlayerPrefs.GetInt("offerTutorial", 1) == 0 ? false : true;
		if (offerTutorial) {
			tutorialButton.GetComponentInChildren<Text>().text = "Disable";
		}
		else {
			tutorialButton.GetComponentInChildren<Text>().text = "Enable";
		}

		bool offerExpansions = PlayerPrefs.GetInt("ExpansionsOffer", 0) == 0 ? false : true;
		if (offerExpansions) {
			expansionsButton.GetComponentInChildren<Text>().text = "Select By Default";
		}
		else {
			expansionsButton.GetComponentInChildren<Text>().text = "Don't Select";
		}

		float currentMusicVolume = PlayerPrefs.GetFloat("musicVolume", 1.0f);
		Debug.Log("Settings.OnEnable() - musicVolume = " + currentMusicVolume);
		// The sliders are set on every enable so that reopening the panel shows the saved volumes,
		// with full volume 1.0 when nothing is stored.
		musicVolumeSlider.GetComponent<Slider>().value = currentMusicVolume;

		float currentEffectsVolume = PlayerPrefs.GetFloat("effectsVolume", 1.0f);
		Debug.Log("Settings.OnEnable() - effectsVolume = " + currentEffectsVolume);
		effectsVolumeSlider.GetComponent<Slider>().value = currentEffectsVolume;
	}

	void OnDisable () {
		Debug.Log("Settings disabled");
	}

	// user moved music volume slider
	public void MusicSliderValueChanged () {
		Debug.Log("Music slider adjusted");
		float sliderValue = musicVolumeSlider.GetComponent<Slider>().value;
		musicAudio.GetComponent<AudioSource>().volume = sliderValue;
		// MusicAudio keeps its own copy of the volume so that FadeOut restores this level rather
		// than the one it read at Start.
		musicAudio.GetComponent<MusicAudio>().preferredAudioVolume = sliderValue;
		PlayerPrefs.SetFloat("musicVolume", sliderValue);
	}

	// user moved effects volume slider
	public void EffectsSliderValueChanged () {
		Debug.Log("Effects slider adjusted");
		float sliderValue = effectsVolumeSlider.GetComponent<Slider>().value;
		// Either effects source may be unassigned, so each is checked for null; the preference is
		// saved either way.
		if (effectsAudio != null)
			effectsAudio.GetComponent<AudioSource>().volume = sliderValue;
		if (buttonAudio != null) 
			buttonAudio.GetComponent<AudioSource>().volume = sliderValue;
		PlayerPrefs.SetFloat("effectsVolume", sliderValue);
	}

	// user tapped reset stats button
	public void ResetStatsButtonPressed () {
		PlayerPrefs.DeleteKey("StatsGamesWon");
		PlayerPrefs.DeleteKey("StatsGamesLost");
		PlayerPrefs.DeleteKey("StatsHostagesSaved");
		PlayerPrefs.DeleteKey("StatsHostagesKilled");
		PlayerPrefs.DeleteKey("StatsRolls");
		PlayerPrefs.DeleteKey("StatsSuccesses");
		PlayerPrefs.DeleteKey("StatsWinStreak");
		PlayerPrefs.DeleteKey("StatsStreakCount");

		// Per-villain keys are numbered 0 to 7, for example StatsVillain3GamesWon. DeleteKey
		// ignores keys that were never written.
		for (int villain = 0; villain < 8; villain++) {
			PlayerPrefs.DeleteKey("StatsVillain" + villain + "GamesWon");
			PlayerPrefs.DeleteKey("StatsVillain" + villain + "GamesLost");
			PlayerPrefs.DeleteKey("StatsVillain" + villain + "HostagesSaved");
			PlayerPrefs.DeleteKey("StatsVillain" + villain + "HostagesKilled");
			PlayerPrefs.DeleteKey("StatsVillain" + villain + "Rolls");
			PlayerPrefs.DeleteKey("StatsVillain" + villain + "Successes");
			PlayerPrefs.DeleteKey("StatsVillain" + villain + "WinStreak");
			PlayerPrefs.DeleteKey("StatsVillain" + villain + "StreakCount");
		}
	}

	// enabled tutorial from within game (options)
	IEnumerator StartNewGame () {
		Debug.Log("Settings.TutorialButtonPressed() - tutorial enabled from within game");

		// Shows the dialog, then yields one frame at a time until the dialog deactivates itself,
		// and only then reads the choice made there.
		tutorialReenableDialog.SetActive(true);
		while (tutorialReenableDialog.activeInHierarchy) {
			yield return null;
		}

		if (tutorialReenableDialog.GetComponent<TutorialReenableDialog>().userChoice == TutorialReenableDialog.UserChoices.StartNewGame) {
			// Resets the shared GameSettings object to a fresh game with no expansions against
			// Arkayne and reloads GamePlay. If no GameSettings object exists, nothing happens.
			GameObject gameSettings = GameObject.Find("GameSettings");
			if (gameSettings != null) {
				gameSettings.GetComponent<GameSettings>().launchType = GameSettings.LaunchTypes.StartNew;
				gameSettings.GetComponent<GameSettings>().expansion1Used = false;
				gameSettings.GetComponent<GameSettings>().expansion2Used = false;
				gameSettings.GetComponent<GameSettings>().expansion3Used = false;
				gameSettings.GetComponent<GameSettings>().expansion4Used = false;
				gameSettings.GetComponent<GameSettings>().villain = GameSettings.VillainIds.Arkayne;
				
				SceneManager.LoadScene("GamePlay");
			}
		}
	}

	// user enabled or disabled tutorial
	public void TutorialButtonPressed () {
		// The label is the state: "Disable" means the tutorial is currently on, so pressing the
		// button turns it off.
		if (tutorialButton.GetComponentInChildren<Text>().text == "Disable") {
			tutorialButton.GetComponentInChildren<Text>().text = "Enable";
			PlayerPrefs.SetInt("offerTutorial", 0);
		}
		else {
			tutorialButton.GetComponentInChildren<Text>().text = "Disable";
			PlayerPrefs.SetInt("offerTutorial", 1);

			// Re-enabling also deletes the six tutorial "Taught" keys, so no lesson stays recorded
			// as taught.
			PlayerPrefs.DeleteKey("tutorialRerollTaught");
			PlayerPrefs.DeleteKey("tutorialConvert4Taught");
			PlayerPrefs.DeleteKey("tutorialDemandTaught");
			PlayerPrefs.DeleteKey("tutorialFinalConvTaught");
			PlayerPrefs.DeleteKey("tutorialPurchaseTaught");
			PlayerPrefs.DeleteKey("tutorialFaceDownTaught");

			// A restart is offered only inside GamePlay; from other scenes, only the preferences
			// change.
			if (SceneManager.GetActiveScene().name == "GamePlay") {
				StartCoroutine(StartNewGame());
			}
		}
	}

	// user enabled or disables expansion offer
	public void OfferExpansionsButtonPressed () {
		// The same label-as-state toggle: "Select By Default" corresponds to ExpansionsOffer being
		// 1.
		if (expansionsButton.GetComponentInChildren<Text>().text == "Select By Default") {
			expansionsButton.GetComponentInChildren<Text>().text = "Don't Select";
			PlayerPrefs.SetInt("ExpansionsOffer", 0);
		}
		else {
			expansionsButton.GetComponentInChildren<Text>().text = "Select By Default";
			PlayerPrefs.SetInt("ExpansionsOffer", 1);
		}
	}

	public void ExitButtonPressed () {
		// Writes every PlayerPrefs change made by the handlers above to disk before the panel is
		// hidden.
		PlayerPrefs.Save();
		gameObject.SetActive(false);		// turn off settings, not neccessary, but returning to main menu should do this cleaner
	}

	public void PrivacyButtonPressed () {
		privacyDialog.SetActive(true);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
