/*
 * Terror pile card that listens for taps only while enabled. It draws its face and back from the
 * terror dictionary when isTerrorCard() holds, and from the pivotal event dictionary otherwise.
 * Both show methods make the card visible and record whether the face or the back is displayed.
 */
using UnityEngine;
using Lean.Touch;


public class TerrorDeckCard : DeckCard
{
    public GameObject pivotalEventCardDictionary;

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps disabled cards out of LeanTouch tap
    /// handling.
    /// </summary>
    void OnEnable()
    {
        LeanTouch.OnFingerTap += OnFingerTap;
    }

    void OnDisable()
    {
        LeanTouch.OnFingerTap -= OnFingerTap;

    }


    override public void ShowFace()
    {
        Debug.Log("TerrorDeckCard.ShowFace() - cardId = " + cardId);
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

    override public void ShowBack()
    {
        isFaceUp = false;
        gameObject.SetActive(true);
        GetComponent<Renderer>().enabled = true;
        if (isTerrorCard())
        {
            GetComponent<Renderer>().material.mainTexture = cardDictionary.GetComponent<CardDictionary>().back;
        }
        else
        {
            GetComponent<Renderer>().material.mainTexture = pivotalEventCardDictionary.GetComponent<CardDictionary>().back;

        }

        display = DisplayType.Back;

    }
}
