using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A number on the board (threat, conversation points, hostages, buy-board copies). The value is
/// shown on a Text or TextMesh on this object or a child. SetValue changes the value at once and
/// then counts the shown number up or down to it; Save and Restore keep the value in PlayerPrefs
/// under this object's name + "_currentValue".
/// </summary>
public class Counter : MonoBehaviour {
    public int currentValue = 0;

    // Longest time a count-up takes, whatever the distance.
    private const float CountDuration = 0.5f;
    // Bumped by every SetValue, so an older count-up stops when a newer one starts.
    private int countSerial = 0;

    public int GetValue() {
        return currentValue;
    }

    public IEnumerator SetValue(int newValue) {
        int serial = ++countSerial;
        int shown = currentValue;
        currentValue = newValue;
        if (shown != newValue) {
            float stepTime = CountDuration / System.Math.Abs(newValue - shown);
            while (shown != newValue && serial == countSerial) {
                shown += shown < newValue ? 1 : -1;
                Show(shown);
                yield return new WaitForSeconds(stepTime);
            }
        }
        if (serial == countSerial) {
            Show(currentValue);
        }
    }

    public void Save() {
        PlayerPrefs.SetInt(gameObject.name + "_currentValue", currentValue);
    }

    public void Restore() {
        currentValue = PlayerPrefs.GetInt(gameObject.name + "_currentValue", currentValue);
        countSerial++;
        Show(currentValue);
    }

    private void Awake() {
        Show(currentValue);
    }

    private void Show(int value) {
        Text text = GetComponentInChildren<Text>(true);
        if (text != null) {
            text.text = value.ToString();
        }
        TextMesh mesh = GetComponentInChildren<TextMesh>(true);
        if (mesh != null) {
            mesh.text = value.ToString();
        }
    }
}
