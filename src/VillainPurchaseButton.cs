/*
 * Opens the expansion purchase panel on press and, once that panel is closed, runs the villain
 * panel's unlock animation.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class VillainPurchaseButton : MonoBehaviour
{
    public GameObject purchasePanel;
    public GameObject villainSelectPanel;
    public GameObject mainControl;

    public IEnumerator ShowExpansionPurchaseDialog()
    {
        purchasePanel.SetActive(true);
        // Polls once per frame; closing the panel is left to whatever deactivates it.
        while (purchasePanel.activeInHierarchy)
        {
            yield return null;
        }
        yield return mainControl.GetComponent<MainControl>().StartCoroutine(villainSelectPanel.GetComponent<VillainSelectPanel>().PurchaseVillain());
    }

    public void ButtonPressed()
    {
        StartCoroutine(ShowExpansionPurchaseDialog());
    }
}
