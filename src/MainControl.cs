/*
 * Runs the title screen's transitions between the main screen, the villain selection screen and
 * the credits, and hands off to the "GamePlay" scene for a new or resumed game. Each transition is
 * a coroutine that builds a DOTween sequence of CanvasGroup fades. The tweens' start and complete
 * callbacks activate or deactivate screens, and the coroutine waits on the sequence before its
 * next step. The GameSettings object, found by name in Start, is the shared state: the start and
 * resume paths write the launch type, villain and expansion flags into it just before the scene
 * load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class MainControl : MonoBehaviour {
	public GameObject mainScreenUI;
	public GameObject villainSelectionScreen;
	public GameObject villainSelectionHeader;
	public GameObject villainSelectionFooter;
	public GameObject selectExpansionDialog;
	public GameObject resumeButton;
	public GameObject startButton;
	public GameObject pleaseWaitDialog;
	public GameObject mainScreen;
	public GameObject musicAudio;
	public GameObject endOfGameStatsDialog;
	public GameObject settingsDialog;
	public GameObject creditsScreen;
	public GameObject newPlayerAdvicePanel;
	public GameObject trophyCaseDialog;
	public GameObject backButton;
	public GameObject restorePurchasesButton;
	public GameObject cardSelectionPanel;
	private GameObject gameSettings;
	/// <summary>
	/// Holds the intro coroutine that Start launches for a normal intro; the fast intro is started
	/// without being kept here.
	/// </summary>
	private IEnumerator openingAnimation;

	public void ShowTrophyCase() {
		trophyCaseDialog.GetComponent < TrophyCase > ().ShowDialog();
	}
	
	public void ShowSettings() {
		settingsDialog.SetActive(true);
	}
		
	/// <summary>
	/// Fades the main screen out over one second and deactivates it, shows the credits, then checks
	/// once per frame until the credits object has been deactivated elsewhere.
	/// </summary>
	private IEnumerator ShowCreditsCoroutine() {
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append(DOTween.To(() => mainScreenUI.GetComponent<CanvasGroup>().alpha,
					   x => mainScreenUI.GetComponent<CanvasGroup>().alpha = x, 0.0f, 1.0f)
						.OnComplete(() => {mainScreenUI.SetActive(false); mainScreen.SetActive(false); }));
		// WaitForKill resumes once the sequence is killed, which with DOTween's default auto-kill
		// happens when it completes, after OnComplete has hidden the main screen.
		yield return mySequence.Play().WaitForKill();
		creditsScreen.SetActive(true);
		while(creditsScreen.activeInHierarchy) {yield return null;}
		// The sequence has already played and been killed, so it takes no more tweens: this
		// fade-in stays a tween of its own, which plays by itself.
		mySequence.Append(DOTween.To(() => mainScreenUI.GetComponent<CanvasGroup>().alpha,
					   x => mainScreenUI.GetComponent<CanvasGroup>().alpha = x, 1.0f, 1.0f)
						.OnStart(() => {mainScreenUI.SetActive(true); mainScreen.SetActive(true); }));
	}
	
	public void ShowCredits() {
		StartCoroutine (ShowCreditsCoroutine ());
	}

	public void ShowStats(GameSettings.VillainIds villainId) {
		Debug.Log("Executing ShowStats() - villainId = " + villainId);
		endOfGameStatsDialog.GetComponent < NegotiatorStatsDialog > ().ShowDialog(villainId, null, null);
	}

	/// <summary>
	/// The steps run in a fixed order: the selection screen fades out, the optional expansion
	/// dialog opens and closes, its choices go into GameSettings, the music fades, and only then
	/// does the wait dialog appear and the scene load.
	/// </summary>
	public IEnumerator StartGameCoroutine(GameSettings.VillainIds villainId) {
		if (endOfGameStatsDialog.activeInHierarchy) {
			endOfGameStatsDialog.GetComponent < NegotiatorStatsDialog > ().CloseButtonPressed();
		}		
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append(DOTween.To(() => villainSelectionScreen.GetComponent<CanvasGroup>().alpha,
					   x => villainSelectionScreen.GetComponent<CanvasGroup>().alpha = x, 0.0f, 1.0f)
						.OnComplete(() => {villainSelectionScreen.SetActive(false); }));
		// Join starts the header fade at the same moment as the screen fade, so all three pieces
		// fade out together over one second.
		mySequence.Join (villainSelectionHeader.GetComponent<CanvasGroup> ().DOFade (0.0f, 1.0f)
						 .OnComplete (() => { villainSelectionHeader.SetActive (false); }));
		mySequence.Join (villainSelectionFooter.GetComponent<CanvasGroup> ().DOFade (0.0f, 1.0f)
						 .OnComplete (() => { villainSelectionFooter.SetActive (false); }));
		if (GameSettings.UserHasExpansions ()) {
			// From() runs the alpha from 0 up to its current value, so this fades the dialog in.
			// It is appended after the joined fade-outs, so OnStart opens the dialog only once the
			// selection screen is gone.
			mySequence.Append(DOTween.To(() => selectExpansionDialog.GetComponent<CanvasGroup>().alpha,
				       x => selectExpansionDialog.GetComponent<CanvasGroup>().alpha = x, 0.0f, 1.0f).From()
							.OnStart(() => {selectExpansionDialog.GetComponent < SelectExpansionDialog > ().ShowDialog(villainId); }));
			mySequence.Play();
			yield return mySequence.WaitForKill ();
			// The dialog deactivates itself in OKButtonPressed, which ends this per-frame wait.
			while (selectExpansionDialog.activeInHierarchy) {	// check for closed
				yield return null;
			}
		}
		// Without expansions nothing above yields, so this runs in the same frame as the fade-outs
		// are set up. The flags copied below are then the dialog's fields as they stand: false
		// unless an earlier OK set them.
		gameSettings.GetComponent < GameSettings > ().launchType = GameSettings.LaunchTypes.StartNew;
		gameSettings.GetComponent < GameSettings > ().villain = villainId;
		Debug.Log("GameSettings villain type set to " + gameSettings.GetComponent < GameSettings > ().villain);
		// Copies the dialog's flags, which OKButtonPressed sets from the choices at OK.
		gameSettings.GetComponent < GameSettings > ().expansion1Used = selectExpansionDialog.GetComponent < SelectExpansionDialog > ().expansion1Used;
		gameSettings.GetComponent < GameSettings > ().expansion2Used = selectExpansionDialog.GetComponent < SelectExpansionDialog > ().expansion2Used;
		gameSettings.GetComponent < GameSettings > ().expansion3Used = selectExpansionDialog.GetComponent < SelectExpansionDialog > ().expansion3Used;
		gameSettings.GetComponent < GameSettings > ().expansion4Used = selectExpansionDialog.GetComponent < SelectExpansionDialog > ().expansion4Used;
		// Yielding on the nested coroutine holds the launch until the one-second music fade has
		// finished.
		yield return StartCoroutine(musicAudio.GetComponent < MusicAudio > ().FadeOut(1.0f));
		pleaseWaitDialog.GetComponent < PleaseWaitDialog >().ShowDialog(GameSettings.LaunchTypes.StartNew, villainId);
		// Keeps the wait dialog on screen for one second before the scene load.
		yield return new WaitForSeconds(1.0f);
		SceneManager.LoadScene ("GamePlay");
	}

	public void StartGame(GameSettings.VillainIds villainId) {
		Debug.Log("Executing StartGame() - villainId = " + villainId);
		StartCoroutine (StartGameCoroutine (villainId));
	}

	public IEnumerator ResumeGameCoroutine () {
		Sequence mySequence = DOTween.Sequence ();
		mySequence.Append(DOTween.To(() => mainScreenUI.GetComponent<CanvasGroup>().alpha,
					   x => mainScreenUI.GetComponent<CanvasGroup>().alpha = x, 0.0f, 1.0f)
						.OnComplete(() => {mainScreenUI.SetActive(false); mainScreen.SetActive(false); }));
		yield return mySequence.Play().WaitForCompletion();
		gameSettings.GetComponent < GameSettings > ().launchType = GameSettings.LaunchTypes.Resume;
		// Reads the villain saved under "activeVillain"; a missing key reads as 0 and is cast to
		// the enum unchanged.
		GameSettings.VillainIds villain = (GameSettings.VillainIds) PlayerPrefs.GetInt("activeVillain");
		pleaseWaitDialog.GetComponent < PleaseWaitDialog > ().ShowDialog(GameSettings.LaunchTypes.Resume, villain);
		yield return new WaitForSeconds (1.0f);
		SceneManager.LoadScene ("GamePlay");
	}
	
	public void ResumeGame() {		
		StartCoroutine(ResumeGameCoroutine());
	}
	
	public IEnumerator GoToVillainSelection() {
		resumeButton.GetComponent < Button > ().interactable = false;
		startButton.GetComponent < Button > ().interactable = false;
		backButton.GetComponent < Button > ().interactable = true;
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append(DOTween.To(() => mainScreenUI.GetComponent<CanvasGroup>().alpha,
						x => mainScreenUI.GetComponent<CanvasGroup>().alpha = x, 0.0f, 1.0f)
						.OnComplete(() => {mainScreenUI.SetActive(false); mainScreen.SetActive(false); }));
		// Appended, so the selection screen starts fading in only after the main screen's
		// one-second fade-out; the header and footer join it and fade in at the same time.
		mySequence.Append (DOTween.To (() => villainSelectionScreen.GetComponent<CanvasGroup> ().alpha,
						x => villainSelectionScreen.GetComponent<CanvasGroup> ().alpha = x, 0.0f, 1.0f).From()
						.OnStart (() => { villainSelectionScreen.SetActive(true); }));
		mySequence.Join (villainSelectionHeader.GetComponent<CanvasGroup> ().DOFade (0.0f, 1.0f).From()
						 .OnStart (() => { villainSelectionHeader.SetActive (true); }));
		mySequence.Join (villainSelectionFooter.GetComponent<CanvasGroup> ().DOFade (0.0f, 1.0f).From()
						 .OnStart (() => { villainSelectionFooter.SetActive (true); }));
		mySequence.Play();
		yield return mySequence.WaitForKill();
		// The main screen is inactive by now, so this reset to full alpha is not seen; it only
		// sets where the next tween of that alpha starts.
		mainScreenUI.GetComponent<CanvasGroup>().alpha = 1.0f;
		// show new player advice if needed
		int overallStreakCount = PlayerPrefs.GetInt ("StatsStreakCount", 0);
		// A streak count of 0, including a missing key, counts as a new player. After one more
		// second the advice panel fades in from 0, and this coroutine does not wait for that fade.
		if (overallStreakCount == 0) {
			yield return new WaitForSeconds (1.0f);
			DOTween.To (() => newPlayerAdvicePanel.GetComponent<CanvasGroup> ().alpha,
				x => newPlayerAdvicePanel.GetComponent<CanvasGroup> ().alpha = x, 0.0f, 1.0f).From ()
				.OnStart (() => { newPlayerAdvicePanel.SetActive (true); });
		}
	}
	
	public IEnumerator ReturnToSplash() {
		backButton.GetComponent < Button > ().interactable = false;
		resumeButton.GetComponent < Button > ().interactable = SaveRestoreGame.SaveExists();
		startButton.GetComponent < Button > ().interactable = true;
		Sequence mySequence = DOTween.Sequence ();
		// Each piece's alpha is reset to 1 once it is hidden. GoToVillainSelection fades them in
		// with From(), which runs from 0 up to the alpha found at start, so without the reset the
		// next fade-in would end at 0 and stay invisible.
		mySequence.Append (DOTween.To (() => villainSelectionScreen.GetComponent<CanvasGroup> ().alpha,
			x => villainSelectionScreen.GetComponent<CanvasGroup> ().alpha = x, 0.0f, 1.0f)
						.OnComplete (() => { villainSelectionScreen.SetActive (false); villainSelectionScreen.GetComponent<CanvasGroup> ().alpha = 1.0f; }));
		mySequence.Join (villainSelectionHeader.GetComponent<CanvasGroup> ()
			.DOFade (0.0f, 1.0f).OnComplete (() => { villainSelectionHeader.SetActive (false); 
				villainSelectionHeader.GetComponent<CanvasGroup> ().alpha = 1.0f ; }));
			mySequence.Join (villainSelectionFooter.GetComponent<CanvasGroup> ()
				.DOFade (0.0f, 1.0f).OnComplete (() => { villainSelectionFooter.SetActive (false); 
					villainSelectionFooter.GetComponent<CanvasGroup> ().alpha = 1.0f; }));
		// Appended after the joined fade-outs, so the main screen is activated and fades toward
		// full alpha only once the selection screen is gone.
		mySequence.Append(DOTween.To(() => mainScreenUI.GetComponent<CanvasGroup>().alpha,
			x => mainScreenUI.GetComponent<CanvasGroup>().alpha = x, 1.0f, 1.0f)
						.OnStart(() => {mainScreenUI.SetActive(true); mainScreen.SetActive(true); }));
		mySequence.Play();
		yield return mySequence.WaitForKill();
	}
	
	// Use this for initialization
	void Start () {
		// With no saved game, resume stays disabled.
		if(!SaveRestoreGame.SaveExists()) {
			resumeButton.GetComponent < Button > ().interactable = false;
		} 
		// Find matches active objects by name, so this object must exist and be active here.
		// Otherwise the exception below stops Start before the restore purchases button is hidden.
		gameSettings = GameObject.Find("GameSettings");
		if(gameSettings != null) {
			if(gameSettings.GetComponent < GameSettings > ().introLaunchType == GameSettings.IntroLaunchTypes.Normal) {
				Debug.Log("MainControl.Start() - normal intro sequence");
				openingAnimation = mainScreen.GetComponent < StartScreen >().IntroAnimation();
				StartCoroutine(openingAnimation);			
			} else {
				Debug.Log("MainControl.Start() - fast intro sequence");
				StartCoroutine(mainScreen.GetComponent < StartScreen >().FastIntro());
			}
		} else {
			throw new UnityException("MainControl.Start() - no gameSettings");
		}
		// deactivate restore purchases button
		restorePurchasesButton.SetActive(false);
	}

	// Update is called once per frame
	void Update () {			
		// can skip by clicking on screen
		if((mainScreen.GetComponent < StartScreen > ().animationSequence != null 
			&& mainScreen.GetComponent < StartScreen > ().animationSequence.IsPlaying())
			&& Input.GetMouseButtonDown(0)) {
			Debug.Log ("MainControl.Update() - Shutting Down Intro Animation");
			// A left click while the intro sequence plays sets the shake duration to 0 and
			// completes the sequence at once; the true argument also fires its callbacks.
			mainScreen.GetComponent < StartScreen >().shakeDuration = 0.0f;
			mainScreen.GetComponent < StartScreen >().animationSequence.Complete(true);
		}	
	}	
}
