/*
 * Stores whether the player chose to review old tutorial material or move on to new lessons, then
 * hides itself; userChoice reads None again whenever the dialog is re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialReviewMaterialDialog : MonoBehaviour
{
    public enum UserChoices { None, NewMaterial, ReviewOld };

    public UserChoices userChoice;

    public void ReviewBasicsButtonPressed()
    {
        userChoice = UserChoices.ReviewOld;
        this.gameObject.SetActive(false);
    }

    public void NewLessonsButtonPressed()
    {
        userChoice = UserChoices.NewMaterial;
        this.gameObject.SetActive(false);
    }

    protected void OnEnable()
    {
        userChoice = UserChoices.None;
    }
}
