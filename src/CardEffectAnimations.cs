using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short animations that go with a counter changing step by step (threat, conversation points,
/// hostages, Stockholm syndrome). Init* announces the change and how many steps it has; each
/// *Adjust / Stockholm* step then plays one beat, and the label goes away after the last one.
/// Reset drops what is left of an animation whose steps will not all be played.
/// </summary>
public class CardEffectAnimations : MonoBehaviour {
    // Optional Text object that shows the running effect, such as "Threat +2".
    public GameObject effectLabel;

    private const float StepTime = 0.25f;
    private int stepsLeft = 0;

    public IEnumerator InitThreatUp(int amount) {
        return Init("Threat +" + amount, amount);
    }

    public IEnumerator InitThreatDown(int amount) {
        return Init("Threat -" + amount, amount);
    }

    public IEnumerator ThreatAdjust() {
        return Step();
    }

    public IEnumerator InitConvUp(int amount) {
        return Init("Conversation +" + amount, amount);
    }

    public IEnumerator InitConvDown(int amount) {
        return Init("Conversation -" + amount, amount);
    }

    public IEnumerator ConvAdjust() {
        return Step();
    }

    public IEnumerator InitHostageRescue(int amount) {
        return Init("Hostages rescued: " + amount, amount);
    }

    public IEnumerator InitHostageKill(int amount) {
        return Init("Hostages killed: " + amount, amount);
    }

    public IEnumerator HostageAdjust() {
        return Step();
    }

    public IEnumerator InitStockholmAdd(int amount) {
        return Init("Stockholm syndrome +" + amount, amount);
    }

    public IEnumerator StockholmAdd() {
        return Step();
    }

    public IEnumerator InitStockholmRemove(int amount) {
        return Init("Stockholm syndrome -" + amount, amount);
    }

    public IEnumerator StockholmRemove() {
        return Step();
    }

    public void Reset() {
        stepsLeft = 0;
        ShowLabel("");
    }

    private IEnumerator Init(string effect, int amount) {
        stepsLeft = amount;
        ShowLabel(effect);
        yield return new WaitForSeconds(StepTime);
    }

    private IEnumerator Step() {
        yield return new WaitForSeconds(StepTime);
        if (stepsLeft > 0) {
            stepsLeft--;
        }
        if (stepsLeft == 0) {
            ShowLabel("");
        }
    }

    private void ShowLabel(string effect) {
        if (effectLabel != null) {
            effectLabel.GetComponent<Text>().text = effect;
            effectLabel.SetActive(effect != "");
        }
    }
}
