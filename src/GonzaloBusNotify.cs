using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bus report: Gonzalo's current location card and whether the bus is moving. GameControl locks
/// exitButton while ChangeLocation shows the bus moving on to a new location.
/// </summary>
public class GonzaloBusNotify : NotifyDialog {
    public GameObject exitButton;
    public GameObject locationCardDictionary;

    private bool busMoving;

    public void ShowDialog(int locationCardId, bool faceUp, bool busMoving) {
        this.busMoving = busMoving;
        ShowDialog();
        ShowLocation(locationCardId, faceUp, string.Empty);
    }

    public IEnumerator ChangeLocation(int locationCardId, bool faceUp) {
        yield return new WaitForSeconds(1f);
        ShowLocation(locationCardId, faceUp, "The bus moves on.\n");
        yield return new WaitForSeconds(1f);
    }

    // A face-down location shows the card back and no name.
    private void ShowLocation(int locationCardId, bool faceUp, string prefix) {
        CardDictionary dictionary = locationCardDictionary.GetComponent<CardDictionary>();
        GetComponentInChildren<RawImage>().texture = faceUp ? dictionary.GetFace(locationCardId) : dictionary.back;
        GetComponentInChildren<Text>().text = prefix + "Gonzalo's bus is " + (busMoving ? "moving" : "stopped") +
            ".\nLocation: " + (faceUp ? dictionary.GetCardName(locationCardId) : "unknown");
    }
}
