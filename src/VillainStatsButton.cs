/*
 * Asks MainControl to show stats for the configured villain when the button is pressed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class VillainStatsButton : MonoBehaviour
{
    public GameObject mainControl;
    public GameSettings.VillainIds villainId;

    public void ButtonPressed()
    {
        Debug.Log("Executing VillainSelectButton.ButtonPressed() - villainId = " + villainId);
        mainControl.GetComponent<MainControl>().ShowStats(villainId);
    }
}
