/*
 * Shows a drawn card's face with its result text, taken from GameControl. During the tutorial it
 * also opens a demand advice panel beside the card, and disabling this dialog closes that panel
 * too.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowTerrorCardDialog : NotifyDialog
{
    #region MEMBERS

    public GameObject textField;
    public GameObject image;
    public GameObject terrorCardDictionary;
    public GameObject pivotalEventCardDictionary;
    public GameObject gameController;
    public GameObject tutorialDemandAdviceDialog;

    #endregion

    #region UNITY_MESSAGES

    /// <summary>
    /// Closes the tutorial advice panel whenever this dialog is hidden, so the panel never stays on
    /// screen without its card.
    /// </summary>
    public void OnDisable() {
        if( tutorialDemandAdviceDialog.activeInHierarchy ) {
            tutorialDemandAdviceDialog.SetActive( false );
        }
    }

    #endregion

    #region PUBLIC_METHODS

    /// <summary>
    /// Any card type other than Terror takes its face from the pivotal event dictionary. The
    /// texture, the text and the optional advice are all set before the base ShowDialog displays
    /// the dialog.
    /// </summary>
    public void ShowDialog( int cardId, DeckCard.CardType cardType, bool beforeRolls, bool tutorialActive ) {
        if( cardType == DeckCard.CardType.Terror ) {
            image.GetComponent<RawImage>().texture = terrorCardDictionary.GetComponent<TerrorCardDictionary>().GetFace( cardId );
        }
        else {
            image.GetComponent<RawImage>().texture = pivotalEventCardDictionary.GetComponent<PivotalEventCardDictionary>().GetFace( cardId );
        }
            
        GameControl gameControl = gameController.GetComponent<GameControl>();
        SetText( gameControl.GetTerrorResultsAsText( cardId, cardType, beforeRolls ) );

        if( tutorialActive ) {
            tutorialDemandAdviceDialog.GetComponent<TutorialDemandAdviceNotify>().SetText( cardType, cardId );
            tutorialDemandAdviceDialog.SetActive( true );
        }

        base.ShowDialog();
    }

    #endregion

    #region PRIVATE_METHODS

    void SetText( string text ) {
        textField.GetComponent<Text>().text = text;
    }

    #endregion

}
