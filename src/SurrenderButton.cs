/*
 * Handles the surrender button. It opens a confirmation dialog, waits until the dialog closes, and
 * starts GameControl's surrender only if the player chose Yes.
 */
using System.Collections;
using UnityEngine;

public class SurrenderButton : MonoBehaviour
{
    #region MEMBERS

    public GameObject gameControl;
    public GameObject surrenderConfirmDialog;

    #endregion

    #region PRIVATE_METHODS
    /// <summary>
    /// The loop checks once per frame whether the dialog is still active. The choice is read only
    /// after the dialog deactivates itself.
    /// </summary>
    private IEnumerator SurrenderCoroutine( ) {

        surrenderConfirmDialog.SetActive( true );
        while( surrenderConfirmDialog.activeInHierarchy ) {
            yield return null;
        }
        if( surrenderConfirmDialog.GetComponent<ConfirmSurrenderDialog>().userChoice == ConfirmSurrenderDialog.UserChoices.Yes){
            gameControl.GetComponent<GameControl>().StartCoroutine( gameControl.GetComponent<GameControl>().SurrenderGame() );
        } 
    }

    #endregion

    #region PUBLIC_METHODS
    public void ButtonPressed() {

        // The coroutine runs on GameControl's MonoBehaviour, so it follows that object's lifetime
        // rather than the button's.
        gameControl.GetComponent<GameControl>().StartCoroutine( SurrenderCoroutine() );

   }

    #endregion
}
