/*
 * Starts a game with the configured villain through MainControl when the button is pressed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class VillainSelectButton : MonoBehaviour
{
    public GameObject mainControlGO;
    public GameSettings.VillainIds villainId;

    public void ButtonPressed()
    {
        Debug.Log("Executing VillainSelectButton.ButtonPressed() - villainId = " + villainId);

        // Disabling the button first blocks a second press from starting another game.
        gameObject.GetComponent<Button>().interactable = false;

        MainControl mainControl = mainControlGO.GetComponent<MainControl>();
        mainControl.StartGame(villainId);
    }
}
