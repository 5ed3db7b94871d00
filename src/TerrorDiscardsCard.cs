/*
 * Discard pile card that receives taps only while enabled. It picks its face texture from the
 * terror dictionary when isTerrorCard() holds, otherwise from the pivotal event dictionary.
 */
using UnityEngine;
using Lean.Touch;


public class TerrorDiscardsCard : DeckCard
{
    public GameObject pivotalEventCardDictionary;

    void OnEnable()
    {
        LeanTouch.OnFingerTap += OnFingerTap;
    }

    void OnDisable()
    {
        LeanTouch.OnFingerTap -= OnFingerTap;

    }


    /// <summary>
    /// The back is left to the inherited ShowBack, which this class does not override.
    /// </summary>
    override public void ShowFace()
    {
        Debug.Log("TerorDiscardsCard.ShowFace() - cardId = " + cardId);
        isFaceUp = true;
        gameObject.SetActive(true);
        GetComponent<Renderer>().enabled = true;
        if (isTerrorCard())
        {
            GetComponent<Renderer>().material.mainTexture = cardDictionary.GetComponent<CardDictionary>().GetFace(cardId);
        }
        else
        {
            GetComponent<Renderer>().material.mainTexture = pivotalEventCardDictionary.GetComponent<CardDictionary>().GetFace(cardId);
        }

        display = DisplayType.Face;
    }


}
