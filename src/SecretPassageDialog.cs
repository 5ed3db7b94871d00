/*
 * Writes the secret-passage attempt text, showing how many terror cards remain and how many dice
 * will be rolled. The dialog hides itself when its button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SecretPassageDialog : MonoBehaviour
{
    #region MEMBERS

    public GameObject textField;
    public GameObject gameControlGO;

    #endregion

    #region PUBLIC_METHODS

    public void SetText( int numTerrorCards )
    {
        GameControl gc = gameControlGO.GetComponent<GameControl>();
        int diceToRoll = gc.GetNumDiceForThreatRoll( true );

        // The remaining count is the terror deck size minus one, never below zero: a deck of 5
        // shows 4, and a deck of 0 shows 0.
        textField.GetComponent<Text>().text = "Secret Passage:\n\nThe abductor is attempting to find a secret way out.\n\n" +
            Math.Max( gc.terrorDeck.GetComponent<Deck>().cardCount - 1, 0 ) + " Red Terror Cards Remaining.\n\n";
        
        // The dice count comes from GetNumDiceForThreatRoll(true). Any result of 1 or less is
        // shown as "one die".
        if( diceToRoll > 1 )
        {
            textField.GetComponent<Text>().text += "Rolling " + diceToRoll + " dice.";
        }
        else
        {
            textField.GetComponent<Text>().text += "Rolling one die.";
        }
    }

    public void ButtonPressed()
    {
        this.gameObject.SetActive( false );
    }

    #endregion

}
