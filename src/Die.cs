using System.Collections;
using UnityEngine;

/// <summary>
/// One die of the dice tray. currentValue (1 to 6) is the last roll, shown on a TextMesh child.
/// </summary>
public class Die : MonoBehaviour {
    public int currentValue = 1;

    /// <summary>
    /// Draws the new value first, then tumbles through the other faces for a moment and ends on it.
    /// </summary>
    public IEnumerator Roll() {
        currentValue = Random.Range(1, 7);
        for (int i = 1; i < 6; i++) {
            Show((currentValue + i - 1) % 6 + 1);
            yield return new WaitForSeconds(0.08f);
        }
        Show(currentValue);
    }

    public void SetValue(int value) {
        currentValue = value;
        Show(value);
    }

    void Show(int value) {
        GetComponentInChildren<TextMesh>().text = value.ToString();
    }
}
