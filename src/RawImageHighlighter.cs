using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Highlight frame drawn by a RawImage on this object (the buy board's purchase button, the rows
/// of the threat roll results). FlashOn pulses its alpha, FadeIn brings it up once and keeps it;
/// callers switch the component on before and off after, and switching it off clears the frame.
/// </summary>
public class RawImageHighlighter : MonoBehaviour {
    private bool isFlashing = false;
    private bool isFadingIn = false;
    private float flashPeriod = 1.0f;
    private float fadeTime = 0.5f;
    // Alpha of the frame, 0 to 1.
    private float alpha = 0.0f;

    public void FlashOn() {
        isFadingIn = false;
        isFlashing = true;
    }

    public void FlashOff() {
        isFlashing = false;
        SetAlpha(0.0f);
    }

    public void FadeIn() {
        isFlashing = false;
        isFadingIn = true;
        SetAlpha(0.0f);
    }

    private void OnDisable() {
        isFlashing = false;
        isFadingIn = false;
        SetAlpha(0.0f);
    }

    private void Update() {
        if (isFlashing) {
            float phase = (Time.time % flashPeriod) / flashPeriod;
            SetAlpha(phase < 0.5f ? phase * 2.0f : 2.0f - phase * 2.0f);
        } else if (isFadingIn) {
            SetAlpha(System.Math.Min(1.0f, alpha + Time.deltaTime / fadeTime));
            isFadingIn = alpha < 1.0f;
        }
    }

    private void SetAlpha(float value) {
        alpha = value;
        RawImage image = GetComponent<RawImage>();
        if (image != null) {
            Color c = image.color;
            image.color = new Color(c.r, c.g, c.b, value);
        }
    }
}
