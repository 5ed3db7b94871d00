using UnityEngine;

/// <summary>
/// Offers to discard a cancel-kills card so that the coming hostage kills are cancelled.
/// </summary>
public class CancelKillsDialog : MonoBehaviour {
    // GameControl adds one for each card the player discards while the dialog is open.
    public int cardsDiscarded;

    private void OnEnable() {
        cardsDiscarded = 0;
    }

    /// <summary>
    /// Declines; the kills go ahead.
    /// </summary>
    public void ExitButtonPressed() {
        gameObject.SetActive(false);
    }
}
