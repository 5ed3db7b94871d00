using UnityEngine;

/// <summary>
/// Frames the reorder deck while the player rearranges the top terror cards. GameControl waits
/// for userChoseExit, puts the cards back and then hides the dialog itself.
/// </summary>
public class ReorderRedCardsDialog : MonoBehaviour {
    public bool userChoseExit;

    private void OnEnable() {
        userChoseExit = false;
    }

    public void ExitButtonPressed() {
        userChoseExit = true;
    }
}
