/*
 * Listens for LeanTouch taps only while this card is enabled.
 */
using UnityEngine;
using Lean.Touch;

public class PlayedCard : DeckCard {
  private void OnDisable() {
    LeanTouch.OnFingerTap -= OnFingerTap;
  }

  private void OnEnable() {
    LeanTouch.OnFingerTap += OnFingerTap;
  }
}
