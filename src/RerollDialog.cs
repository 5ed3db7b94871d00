using UnityEngine;

/// <summary>
/// Reroll mode: one discarded card rerolls the dice; the caller closes the dialog after it.
/// </summary>
public class RerollDialog : MonoBehaviour {
    // GameControl adds one for each card the player discards while the dialog is open.
    public int cardsDiscarded;

    private void OnEnable() {
        cardsDiscarded = 0;
    }

    /// <summary>
    /// Skips the reroll.
    /// </summary>
    public void ExitButtonPressed() {
        gameObject.SetActive(false);
    }
}
