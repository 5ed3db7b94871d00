/*
 * Dialog offering to keep or discard terror cards. It resets userChoice and rebuilds its texts
 * each time it opens, and records the pressed button before closing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


    public class TimeIsRunningOutDialog : MonoBehaviour
    {
        public int maxDiscards;
        public GameObject discardButton;
        public GameObject terrorDeck;
        public UserChoice userChoice;

    void OnEnable()
    {
        userChoice = UserChoice.None;
        discardButton.GetComponentInChildren<Text>().text = "Discard " + maxDiscards + " red terror cards + this card.";
        // With a terror deck cardCount of 8, this reads "7 Red Terror cards remaining."
        GetComponentInChildren<Text>().text = "Your time is running out.\n" + (terrorDeck.GetComponent<TerrorDeck>().cardCount - 1) + " Red Terror cards remaining.";
    }

        public void KeepButtonPressed()
        {
            userChoice = UserChoice.Keep;
            gameObject.SetActive(false);
        }

        public void DiscardButtonPressed()
        {
            userChoice = UserChoice.Discard;
            gameObject.SetActive(false);
        }

        public enum UserChoice
        {
            None,
            Keep,
            Discard
        }

    }
