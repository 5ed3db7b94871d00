using UnityEngine;

/// <summary>
/// Dolph is angry: discarding a card costing 2 or more makes him stand down.
/// </summary>
public class DolphAngryStandDownDialog : MonoBehaviour {
    // GameControl adds one for each card the player discards while the dialog is open.
    public int cardsDiscarded;

    private void OnEnable() {
        cardsDiscarded = 0;
    }

    /// <summary>
    /// Declines; the anger goes on to its next step.
    /// </summary>
    public void ExitButtonPressed() {
        gameObject.SetActive(false);
    }
}
