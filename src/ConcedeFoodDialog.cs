using UnityEngine;

/// <summary>
/// The conversation is about to end: asks whether to concede the revealed Food demand to keep it
/// going, at the cost of the conversation card just played. In tutorial play the advice panel is
/// shown beside it.
/// </summary>
public class ConcedeFoodDialog : NotifyDialog {
    public enum UserChoices { None, Yes, No };

    public UserChoices userChoice;
    public GameObject tutorialFoodDemandAdviceDialog;

    public void ShowDialog(bool tutorialActive, bool advice) {
        userChoice = UserChoices.None;
        if (tutorialActive) {
            tutorialFoodDemandAdviceDialog.GetComponent<TutorialFoodDemandAdviceDialog>().SetText(advice);
            tutorialFoodDemandAdviceDialog.SetActive(true);
        }
        ShowDialog();
    }

    public void YesButtonPressed() {
        userChoice = UserChoices.Yes;
        CloseButtonPressed();
    }

    public void NoButtonPressed() {
        userChoice = UserChoices.No;
        CloseButtonPressed();
    }

    // The advice was opened with this dialog, so it closes with it.
    private void OnDisable() {
        tutorialFoodDemandAdviceDialog.SetActive(false);
    }
}
