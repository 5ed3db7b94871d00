using UnityEngine;

/// <summary>
/// Glow on a board object (counter, card, play area): it either flashes, pulsing between off and
/// its intensity once per period, or shines constantly, fading in and out. The glow level is
/// worked out each frame from the time, so nothing keeps running while it is off.
/// </summary>
public class LightweightHighlighter : MonoBehaviour {
    private bool isFlashing = false;
    private bool isOn = false;
    private Color color = Color.yellow;
    private float intensity = 1.0f;
    // Current glow, 0 (none) to intensity.
    private float level = 0.0f;

    private float flashPeriod = 0.5f;
    private float fadeTime = 0.5f;

    /// <summary>
    /// Flashes in the highlighter's current colour, one pulse per period seconds.
    /// </summary>
    public void FlashingOn(float period) {
        FlashingOn(color, intensity, period);
    }

    public void FlashingOn(Color flashColor, float flashIntensity, float period) {
        color = flashColor;
        intensity = flashIntensity;
        flashPeriod = period;
        isFlashing = true;
    }

    /// <summary>
    /// Stops the pulse; a constant glow that is on stays.
    /// </summary>
    public void FlashingOff() {
        isFlashing = false;
    }

    public void ConstantOn(Color glowColor, float glowIntensity, float fadeInTime) {
        color = glowColor;
        intensity = glowIntensity;
        fadeTime = fadeInTime;
        isOn = true;
    }

    public void ConstantOff(float fadeOutTime) {
        fadeTime = fadeOutTime;
        isOn = false;
    }

    public void ConstantOffImmediate() {
        isOn = false;
        if (!isFlashing) {
            level = 0.0f;
        }
    }

    /// <summary>
    /// Both the flash and the constant glow end at once.
    /// </summary>
    public void Off() {
        isFlashing = false;
        isOn = false;
        level = 0.0f;
    }

    private void Update() {
        if (isFlashing) {
            float phase = (Time.time % flashPeriod) / flashPeriod;
            level = intensity * (phase < 0.5f ? phase * 2.0f : 2.0f - phase * 2.0f);
        } else {
            float target = isOn ? intensity : 0.0f;
            float step = fadeTime > 0 ? intensity * Time.deltaTime / fadeTime : intensity;
            level = level < target ? System.Math.Min(target, level + step) : System.Math.Max(target, level - step);
        }
    }
}
