/*
 * Slides in a per-conversation panel showing threat rolls, successes and a rating. A click or tap
 * after the slide finishes slides the panel back out and hides it. ShowDialog and OnEnable store
 * the local position, and OnDisable restores it, so each showing starts from the same place. The
 * notifyShown flag lets Update react to input only after the slide-in has ended.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class SingleGameStatsDialog : MonoBehaviour {
  public GameObject rollsTextfield;
  public GameObject successesTextfield;
  public GameObject ratingTextfield;
  public GameObject conversationNumberTextfield;

  private Tween activeTween;
  private Vector3 originalPosition;
  public float slideDuration = 1f;
  public GameObject effectAudio;

  /// <summary>
  /// True only between the end of the slide-in and the start of the slide-out; Update checks it
  /// before anything else.
  /// </summary>
  private bool notifyShown;

  private IEnumerator HideDialog() {
    // Moves 1000 units left of where it stands. OnDisable then puts it back once it is hidden.
    activeTween = gameObject.transform.DOLocalMoveX(-1000f, slideDuration).SetRelative();
    activeTween.SetEase(Ease.InBack);
    activeTween.SetAutoKill(true);
    yield return activeTween.Play().WaitForCompletion();
    notifyShown = false;
    gameObject.SetActive(false);
  }

  public IEnumerator ShowDialog(int convCount, bool finalConversation) {
    notifyShown = false;
    originalPosition = gameObject.transform.localPosition;

    if (!finalConversation) {
      conversationNumberTextfield.GetComponent<Text>().text = "Conversation " + convCount.ToString() + "\n" + "Conversation Phase";
    } else {
      conversationNumberTextfield.GetComponent<Text>().text = "FINAL Conversation";
    }

    gameObject.SetActive(true);
    // From(true) treats -1000 as a relative offset, so the panel slides in from 1000 units to the
    // left to its current spot.
    activeTween = gameObject.transform.DOLocalMoveX(-1000f, slideDuration).From(true);
    activeTween.SetEase(Ease.OutBack);
    activeTween.SetAutoKill(true);

    float lengthOfSound = effectAudio.GetComponent<SoundAudio>().GetClip(SoundAudio.Sounds.Swoosh).length;
    // Delays the swoosh by the tween length minus the clip length minus 0.6 s. For example, a 1 s
    // slide with a 0.3 s clip starts the sound after 0.1 s.
    effectAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.Swoosh, activeTween.Duration(true) - lengthOfSound - 0.6f);

    yield return activeTween.Play().WaitForCompletion();

    notifyShown = true;
  }

  public void UpdateStats(int cardThreatRolls, int cardThreatRollSuccesses, string ratingText, Color ratingColor) {
    rollsTextfield.GetComponent<Text>().text = cardThreatRolls.ToString();
    successesTextfield.GetComponent<Text>().text = cardThreatRollSuccesses.ToString();
    ratingTextfield.GetComponent<Text>().text = ratingText;
    ratingTextfield.GetComponent<Text>().color = ratingColor;
  }

  /// <summary>
  /// Rates successes per roll, which can be above 1. Up to 8 rolls always show "Pending", which
  /// also covers 0 rolls before the division result is compared. For example, 12 rolls and 15
  /// successes give 1.25, which is "Very Good!".
  /// </summary>
  public void UpdateStats(int cardThreatRolls, int cardThreatRollSuccesses) {
    float rating = (float) cardThreatRollSuccesses / (float) cardThreatRolls;
    string ratingText = string.Empty;
    Color ratingColor = Color.clear;

    if (cardThreatRolls <= 8) {
      ratingText = "Pending";
      ratingColor = Color.yellow;
    } else if (rating >= 1.5f) {
      ratingText = "Excellent!";
      ratingColor = Color.green;
    } else if (rating >= 1.25f) {
      ratingText = "Very Good!";
      ratingColor = Color.green;
    } else if (rating >= 1.0f) {
      ratingText = "Good";
      ratingColor = Color.cyan;
    } else if (rating >= 0.75f) {
      ratingText = "Average";
      ratingColor = Color.yellow;
    } else if (rating >= 0.5f) {
      ratingText = "Shaky";
      ratingColor = Color.yellow;
    } else {
      ratingText = "Awful";
      ratingColor = Color.red;
    }

    rollsTextfield.GetComponent<Text>().text = cardThreatRolls.ToString();
    successesTextfield.GetComponent<Text>().text = cardThreatRollSuccesses.ToString();
    ratingTextfield.GetComponent<Text>().text = ratingText;
    ratingTextfield.GetComponent<Text>().color = ratingColor;
  }

  public void OnEnable() {
    originalPosition = gameObject.transform.localPosition;
  }

  public void OnDisable() {
    gameObject.transform.localPosition = originalPosition;
  }

  private void Start() {
    // Empty roll text means nothing has filled the panel yet, so it starts at zero and "Pending".
    if (rollsTextfield.GetComponent<Text>().text.Length == 0) {
      rollsTextfield.GetComponent<Text>().text = "0";
      successesTextfield.GetComponent<Text>().text = "0";
      ratingTextfield.GetComponent<Text>().text = "Pending";
      ratingTextfield.GetComponent<Text>().color = Color.yellow;
    }
  }

  private void Update() {
    // Checking that the tween is not playing keeps a second click from starting another slide-out
    // while one is running.
    if (notifyShown && Input.GetMouseButtonDown(0) && !activeTween.IsPlaying()) {
      StartCoroutine(HideDialog());
    }
  }
}
