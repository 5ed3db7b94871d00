using UnityEngine;

/// <summary>
/// Dolph is angry: each card discarded (up to three) lowers the coming threat rise by one.
/// </summary>
public class DolphAngryDialog : MonoBehaviour {
    // GameControl adds one for each card the player discards while the dialog is open.
    public int cardsDiscarded;

    private void OnEnable() {
        cardsDiscarded = 0;
    }

    /// <summary>
    /// Stops discarding; threat rises by three less the cards discarded.
    /// </summary>
    public void ExitButtonPressed() {
        gameObject.SetActive(false);
    }
}
