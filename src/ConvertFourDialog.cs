using UnityEngine;

/// <summary>
/// Convert-a-4 mode: two discarded cards turn one 4 into a success; GameControl closes the
/// dialog after the second discard.
/// </summary>
public class ConvertFourDialog : MonoBehaviour {
    // GameControl adds one for each card the player discards while the dialog is open.
    public int cardsDiscarded;

    private void OnEnable() {
        cardsDiscarded = 0;
    }

    /// <summary>
    /// Stops converting; fewer than two discards leave the roll as it is.
    /// </summary>
    public void ExitButtonPressed() {
        gameObject.SetActive(false);
    }
}
