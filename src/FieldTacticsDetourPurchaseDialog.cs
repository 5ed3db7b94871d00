using UnityEngine;

/// <summary>
/// Field Tactics - Detour bought without points: the player must discard three cards to pay
/// for it; GameControl closes the dialog after the third.
/// </summary>
public class FieldTacticsDetourPurchaseDialog : MonoBehaviour {
    // GameControl adds one for each card the player discards while the dialog is open.
    public int cardsDiscarded;

    private void OnEnable() {
        cardsDiscarded = 0;
    }
}
