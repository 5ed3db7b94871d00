using Lean.Touch;

/// <summary>
/// An escape demand card on the board; a tap zooms its deck.
/// </summary>
public class EscapeDemandDeckCard : DeckCard {
    void OnEnable() {
        LeanTouch.OnFingerTap += OnFingerTap;
    }

    void OnDisable() {
        LeanTouch.OnFingerTap -= OnFingerTap;
    }
}
