/*
 * Shows up to three buttons, one for each conversation card effect that can still apply, and
 * tracks which effect indices are chosen. Initialize fills the buttons from the effects array and
 * can also show an OK panel. EffectSelected and EffectDeselected then either enable or disable
 * that OK button, or close the selector at once when no OK panel is shown. selectedOptionIds is
 * only created in Initialize, so Initialize must run before any selection callback.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EffectSelector : MonoBehaviour {
    /// <summary>
    /// Initialize resets this many slots, so the buttons array needs at least this many entries.
    /// </summary>
    public static int maxButtons = 3;
    public GameObject[] buttons;
    public int activeButtonCnt;
    /// <summary>
    /// Replaced with an empty list on every Initialize. EffectDeselected reads its Count.
    /// </summary>
    public ArrayList selectedOptionIds;

    public GameControl.Demand.DemandTypes selectedDemandType;
    public int selectedDemandCardId;

    public GameObject gameControl;
    public GameObject buttonPanel;
    public GameObject okButtonPanel;
    public GameObject majorDemandCardDictionary;
    public GameObject escapeDemandCardDictionary;

    public Texture convUpTexture;
    public Texture convUp6Texture;
    public Texture hostageReleaseTexture;
    public Texture threatDownTexture;

    public void OkButtonPressed() {
        this.gameObject.SetActive(false);
    }

    public void EffectDeselected() {
        // Nothing happens while the OK panel is hidden. Otherwise OK is disabled only once no
        // selected option remains.
        if (okButtonPanel.activeInHierarchy && selectedOptionIds.Count == 0) {
            okButtonPanel.GetComponentInChildren<Button>().interactable = false;
        }
    }

    public void EffectSelected() {
        // With no OK panel, one pick ends the choice by hiding the selector. With the panel, a
        // pick only unlocks OK.
        if (!okButtonPanel.activeInHierarchy) {
            this.gameObject.SetActive(false);
        } else {
            okButtonPanel.GetComponentInChildren<Button>().interactable = true;
        }
    }

    public void Initialize(ConversationCardEffect[] effects, bool showOkButton) {
        selectedOptionIds = new ArrayList();
        activeButtonCnt = 0;
        // set all buttons to false
        for (int i = 0; i < maxButtons; i++) {
            // The value -1 marks a slot holding no effect. The second child is switched off here
            // and turned back on below only for effects that get a texture.
            buttons[i].GetComponent<EffectSelectorButton>().optionId = -1;
            buttons[i].transform.GetChild(1).gameObject.SetActive(false);
            buttons[i].SetActive(false);
        }

        // activeButtonCnt counts only shown effects, so buttons fill from slot 0 with no gaps,
        // while optionId keeps the index into effects. For example, with [RevealDemand, ConvUp 3,
        // ThreatDown] and no hidden demand, slot 0 gets optionId 1, slot 1 gets optionId 2, and
        // slot 2 stays inactive.
        for (int i = 0; i < effects.Length; i++) {
            // skip a demand reveal when no demand is hidden, or conversation up when the conversation total is 12. otherwise activate it
            if ((effects[i].effect == ConversationCardEffect.ConversationEffects.RevealDemand && gameControl.GetComponent<GameControl>().UnrevealedDemandCount() == 0) ||
                (effects[i].effect == ConversationCardEffect.ConversationEffects.ConvUp && gameControl.GetComponent<GameControl>().conversationCounter.GetComponent<Counter>().GetValue() == 12)) {
                continue;
            } else {
                buttons[activeButtonCnt].transform.GetChild(1).gameObject.SetActive(false);
                buttons[activeButtonCnt].SetActive(true);
                buttons[activeButtonCnt].GetComponent<EffectSelectorButton>().optionId = i;
                buttons[activeButtonCnt].GetComponent<EffectSelectorButton>().state = EffectSelectorButton.ButtonStates.Deselected;
                if (effects[i].effect == ConversationCardEffect.ConversationEffects.RevealDemand) {
                    buttons[activeButtonCnt].GetComponentInChildren<Text>().text = "Reveal a Demand";
                } else if (effects[i].effect == ConversationCardEffect.ConversationEffects.ConvUp) {
                    // For num 3 this reads "+3 Conversation" with "Points" on a second line.
                    buttons[activeButtonCnt].GetComponentInChildren<Text>().text = "+" + effects[i].num + " Conversation\nPoints";
                    // Only a value of exactly 6 uses the separate texture. Any other amount uses
                    // convUpTexture.
                    if(effects[i].num == 6) {
                        buttons[activeButtonCnt].transform.GetChild(1).gameObject.SetActive(true);
                        buttons[activeButtonCnt].GetComponentInChildren<RawImage>().texture = convUp6Texture;
                    } else {
                        buttons[activeButtonCnt].transform.GetChild(1).gameObject.SetActive(true);
                        buttons[activeButtonCnt].GetComponentInChildren<RawImage>().texture = convUpTexture;
                    }
                } else if (effects[i].effect == ConversationCardEffect.ConversationEffects.HostageEscape) {
                    buttons[activeButtonCnt].transform.GetChild(1).gameObject.SetActive(true);
                    buttons[activeButtonCnt].GetComponentInChildren<RawImage>().texture = hostageReleaseTexture;
                    buttons[activeButtonCnt].GetComponentInChildren<Text>().text = "Rescue Hostage";
                } else if (effects[i].effect == ConversationCardEffect.ConversationEffects.ThreatDown) {
                    buttons[activeButtonCnt].transform.GetChild(1).gameObject.SetActive(true);
                    buttons[activeButtonCnt].GetComponentInChildren<RawImage>().texture = threatDownTexture;
                    buttons[activeButtonCnt].GetComponentInChildren<Text>().text = "-1 Threat";
                } else if (effects[i].effect == ConversationCardEffect.ConversationEffects.ReorderRedCards) {
                    buttons[activeButtonCnt].GetComponentInChildren<Text>().text = "Reorder Terror Cards";
                } else {
                    // Any effect not matched above is labelled with its enum name.
                    buttons[activeButtonCnt].GetComponentInChildren<Text>().text = "" + effects[i].effect;
                }
                activeButtonCnt++;
            }
        }
        if (showOkButton) {
            okButtonPanel.SetActive(true);
            // OK starts disabled until EffectSelected enables it.
            okButtonPanel.GetComponentInChildren<Button>().interactable = false;
        } else {
            okButtonPanel.SetActive(false);
        }
    }

    private void Start() {
       
    }
}
