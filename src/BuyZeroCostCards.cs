using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button that buys every zero-cost card on the purchase board at once.
/// </summary>
public class BuyZeroCostCards : MonoBehaviour {
    public GameObject gameControl;

    // Runs on GameControl, because the purchases may hide this button's dialog.
    public void ButtonPressed() {
        GameControl gc = gameControl.GetComponent<GameControl>();
        gc.StartCoroutine(gc.BuyAllZeroCostCards());
    }

    public void Enable() {
        GetComponent<Button>().interactable = true;
    }

    public void Disable() {
        GetComponent<Button>().interactable = false;
    }
}
