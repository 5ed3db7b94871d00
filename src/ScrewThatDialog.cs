/*
 * Counts cards discarded while this dialog is open, and resets the count to zero every time the
 * dialog is enabled.
 */
using UnityEngine;

public class ScrewThatDialog : MonoBehaviour
{
   
    #region MEMBERS

    public int cardsDiscarded;

    #endregion

    #region UNITY_MESSAGES

    private void OnEnable() {
        cardsDiscarded = 0;
    }

    #endregion

}
