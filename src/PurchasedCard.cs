using Lean.Touch;

/// <summary>
/// A card bought this purchase round, in the purchased cards deck; a tap zooms the deck, where
/// the card can be handed back unless its movement was disabled (free bonus cards).
/// </summary>
public class PurchasedCard : DeckCard {
    void OnEnable() {
        LeanTouch.OnFingerTap += OnFingerTap;
    }

    void OnDisable() {
        LeanTouch.OnFingerTap -= OnFingerTap;
    }
}
