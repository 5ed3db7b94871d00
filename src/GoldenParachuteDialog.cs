using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Golden Parachute: the player picks how many hostages to release, 3 conversation points each.
/// </summary>
public class GoldenParachuteDialog : MonoBehaviour {
    public int hostagesReleased;

    private int minHostages;
    private int maxHostages;

    /// <summary>
    /// Waits until the player releases or cancels; a cancel leaves hostagesReleased at 0.
    /// </summary>
    public IEnumerator ShowDialog(int minHostages, int maxHostages) {
        this.minHostages = minHostages;
        this.maxHostages = maxHostages;
        hostagesReleased = minHostages;
        gameObject.SetActive(true);
        UpdateText();
        while (gameObject.activeInHierarchy) {
            yield return null;
        }
    }

    public void LessButtonPressed() {
        if (hostagesReleased > minHostages) {
            hostagesReleased--;
            UpdateText();
        }
    }

    public void MoreButtonPressed() {
        if (hostagesReleased < maxHostages) {
            hostagesReleased++;
            UpdateText();
        }
    }

    public void ReleaseButtonPressed() {
        gameObject.SetActive(false);
    }

    public void CancelButtonPressed() {
        hostagesReleased = 0;
        gameObject.SetActive(false);
    }

    private void UpdateText() {
        GetComponentInChildren<Text>().text = "Golden Parachute\n\nRelease " + hostagesReleased + " hostage(s), from " +
            minHostages + " to " + maxHostages + ", at 3 conversation points each.";
    }
}
