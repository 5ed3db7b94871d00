using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Store panel of one expansion, opened from its villain's buy button. The buy button asks the
/// Purchaser for productId; the Purchaser reports back here. A completed purchase is recorded as
/// productId = 1 in PlayerPrefs, which unlocks the villain, and closes the panel.
/// </summary>
public class ExpansionPurchasePanel : MonoBehaviour {
    public GameObject purchaser;
    public string productId;
    public GameObject buyButton;
    // Text showing the price once the store is ready, or why a purchase failed.
    public GameObject statusText;

    public void BuyButtonPressed() {
        // Off until the store answers, so one press makes one purchase.
        buyButton.GetComponent<Button>().interactable = false;
        purchaser.GetComponent<Purchaser>().BuyProductID(productId, gameObject);
    }

    public void CloseButtonPressed() {
        gameObject.SetActive(false);
    }

    public void OnInitialized() {
        statusText.GetComponent<Text>().text = purchaser.GetComponent<Purchaser>().GetLocalizedPriceString(productId);
        buyButton.GetComponent<Button>().interactable = true;
    }

    public void OnFailedInitialization(InitializationFailureReason reason) {
        statusText.GetComponent<Text>().text = "The store is not available (" + reason + ").";
        buyButton.GetComponent<Button>().interactable = true;
    }

    public void OnFailedPurchase(string product, PurchaseFailureReason reason) {
        statusText.GetComponent<Text>().text = "The purchase failed (" + reason + ").";
        buyButton.GetComponent<Button>().interactable = true;
    }

    public void OnSuccessfulPurchase(string product) {
        PlayerPrefs.SetInt(product, 1);
        PlayerPrefs.Save();
        buyButton.GetComponent<Button>().interactable = true;
        gameObject.SetActive(false);
    }
}
