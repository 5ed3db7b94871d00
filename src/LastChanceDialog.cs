using UnityEngine;

/// <summary>
/// Last Chance: the player must discard down to four cards; GameControl closes the dialog.
/// </summary>
public class LastChanceDialog : MonoBehaviour {
    // GameControl adds one for each card the player discards while the dialog is open.
    public int cardsDiscarded;

    private void OnEnable() {
        cardsDiscarded = 0;
    }
}
