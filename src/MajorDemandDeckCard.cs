using Lean.Touch;
using UnityEngine;

/// <summary>
/// A major demand card on the board; a tap zooms its deck. Major demands have a back of their
/// own per card, so ShowBack takes it from the major demand dictionary.
/// </summary>
public class MajorDemandDeckCard : DeckCard {
    void OnEnable() {
        LeanTouch.OnFingerTap += OnFingerTap;
    }

    void OnDisable() {
        LeanTouch.OnFingerTap -= OnFingerTap;
    }

    public override void ShowBack() {
        base.ShowBack();
        GetComponent<Renderer>().material.mainTexture = cardDictionary.GetComponent<MajorDemandCardDictionary>().GetBack(cardId);
    }
}
