using UnityEngine;

/// <summary>
/// Terror effect of a possible card draw: the player takes one free market card costing up to
/// the die value; GameControl closes the dialog after the pick.
/// </summary>
public class MakeYouWealthyDialog : MonoBehaviour {
    // GameControl adds one for each market card the player takes while the dialog is open.
    public int cardsDiscarded;

    private void OnEnable() {
        cardsDiscarded = 0;
    }
}
