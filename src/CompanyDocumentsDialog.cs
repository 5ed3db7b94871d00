using UnityEngine;

/// <summary>
/// Company Documents demand: the player must discard two cards, which are then removed from
/// the game; GameControl closes the dialog.
/// </summary>
public class CompanyDocumentsDialog : MonoBehaviour {
    // GameControl adds one for each card the player discards while the dialog is open.
    public int cardsDiscarded;

    private void OnEnable() {
        cardsDiscarded = 0;
    }
}
