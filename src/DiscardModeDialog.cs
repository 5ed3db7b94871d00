using UnityEngine;

/// <summary>
/// Base of the dialogs that stay open while the player hands over cards, by discarding them from
/// the hand or by taking them from the market: GameControl adds one to cardsDiscarded for each
/// such card and closes the dialog once enough were given.
/// </summary>
public class DiscardModeDialog : MonoBehaviour {
    public int cardsDiscarded;

    // Cleared on each show, so every opening counts from zero.
    private void OnEnable() {
        cardsDiscarded = 0;
    }
}
