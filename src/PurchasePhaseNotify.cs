using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Banner that opens the purchase phase of a conversation; it hides itself after a pause.
/// </summary>
public class PurchasePhaseNotify : MonoBehaviour {
    public float pauseDuration = 1.5f;

    public IEnumerator ShowDialog(int convCount) {
        gameObject.SetActive(true);
        GetComponentInChildren<Text>().text = "Conversation " + convCount + "\nPurchase Phase";
        yield return new WaitForSeconds(pauseDuration);
        gameObject.SetActive(false);
    }
}
