/*
 * Lets the player choose which owned expansions the next game uses. ShowDialog rebuilds the four
 * panels and toggle buttons from PlayerPrefs and the chosen villain, then activates the dialog.
 * OKButtonPressed turns the button states into the four public flags and deactivates it.
 * MainControl waits for that deactivation and then copies the flags into GameSettings, so they
 * carry the last confirmed choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectExpansionDialog : MonoBehaviour {
	public GameObject selectExpansionsDialog;
	public GameObject dialogHeaderTxt;
	public GameObject expansion1Panel;
	public GameObject expansion1Txt;
	public GameObject expansion1Button;
	public GameObject expansion2Panel;
	public GameObject expansion2Txt;
	public GameObject expansion2Button;
	public GameObject expansion3Panel;
	public GameObject expansion3Txt;
	public GameObject expansion3Button;
	public GameObject expansion4Panel;
	public GameObject expansion4Txt;
	public GameObject expansion4Button;
	public GameObject startButton;
	/// <summary>
	/// Read by MainControl after the dialog closes; they keep their values between openings until
	/// the next OK overwrites them.
	/// </summary>
	public bool expansion1Used = false;
	public bool expansion2Used = false;
	public bool expansion3Used = false;
	public bool expansion4Used = false;
	/// <summary>
	/// Stored by ShowDialog; nothing in this class reads it back.
	/// </summary>
	public GameSettings.VillainIds villain;
	
	/// <summary>
	/// Every panel is hidden and every button set to Disabled and interactable first, so nothing
	/// from an earlier opening of the dialog carries over.
	/// </summary>
	public void ShowDialog(GameSettings.VillainIds villainId) {
		expansion1Panel.SetActive(false);
		expansion1Button.GetComponent < ExpansionEnabledButton > ().state = ExpansionEnabledButton.ExpansionEnabledStates.Disabled;
		expansion1Button.GetComponent < Button > ().interactable = true;
		expansion2Panel.SetActive(false);
		expansion2Button.GetComponent < ExpansionEnabledButton > ().state = ExpansionEnabledButton.ExpansionEnabledStates.Disabled;
		expansion2Button.GetComponent < Button > ().interactable = true;
		expansion3Panel.SetActive(false);
		expansion3Button.GetComponent < ExpansionEnabledButton > ().state = ExpansionEnabledButton.ExpansionEnabledStates.Disabled;
		expansion3Button.GetComponent < Button > ().interactable = true;
		expansion4Panel.SetActive(false);
		expansion4Button.GetComponent < ExpansionEnabledButton > ().state = ExpansionEnabledButton.ExpansionEnabledStates.Disabled;
		expansion4Button.GetComponent < Button > ().interactable = true;
		// A nonzero "ExpansionsOffer" value, for example 1, makes every owned expansion start
		// Enabled; with 0 or no key they keep the Disabled state set above.
		bool freeTrial = PlayerPrefs.GetInt ("ExpansionsOffer", 0) != 0 ? true : false;
		// The panel shows only when the key holds exactly 1. A missing key reads as 0, so the
		// expansion stays hidden and its button keeps the Disabled state.
		if(PlayerPrefs.GetInt(Purchaser.expansion1) == 1) {
			expansion1Panel.SetActive(true);
			if (freeTrial) {
				expansion1Button.GetComponent < ExpansionEnabledButton > ().state = ExpansionEnabledButton.ExpansionEnabledStates.Enabled;
			}
		}
		if(PlayerPrefs.GetInt(Purchaser.expansion2) == 1) {
			expansion2Panel.SetActive(true);
			if (freeTrial) {
				expansion2Button.GetComponent < ExpansionEnabledButton > ().state = ExpansionEnabledButton.ExpansionEnabledStates.Enabled;
			}
		}
		if(PlayerPrefs.GetInt(Purchaser.expansion3) == 1) {
			expansion3Panel.SetActive(true);
			if (freeTrial) {
				expansion3Button.GetComponent < ExpansionEnabledButton > ().state = ExpansionEnabledButton.ExpansionEnabledStates.Enabled;
			}
		}
		if(PlayerPrefs.GetInt(Purchaser.expansion4) == 1) {
			expansion4Panel.SetActive(true);
		 	if (freeTrial) {
				expansion4Button.GetComponent < ExpansionEnabledButton > ().state = ExpansionEnabledButton.ExpansionEnabledStates.Enabled;
			}
		}
		villain = villainId;
		// Runs after the ownership checks, so it overrides them: these four villains each force
		// one expansion to Enabled and make its button non-interactable. It does not show the
		// panel, so for Connor with the first expansion's key unset, the panel stays hidden yet OK
		// still sets expansion1Used.
		if (villainId == GameSettings.VillainIds.Connor) {
			expansion1Button.GetComponent < ExpansionEnabledButton > ().state = ExpansionEnabledButton.ExpansionEnabledStates.Enabled;
			expansion1Button.GetComponent < Button > ().interactable = false;
		} else if (villainId == GameSettings.VillainIds.Rolph) {
			expansion2Button.GetComponent < ExpansionEnabledButton > ().state = ExpansionEnabledButton.ExpansionEnabledStates.Enabled;
			expansion2Button.GetComponent < Button > ().interactable = false;
		} else if (villainId == GameSettings.VillainIds.Jackson) {
			expansion3Button.GetComponent < ExpansionEnabledButton > ().state = ExpansionEnabledButton.ExpansionEnabledStates.Enabled;
			expansion3Button.GetComponent < Button > ().interactable = false;
		} else if (villainId == GameSettings.VillainIds.Gonzalo) {
			expansion4Button.GetComponent < ExpansionEnabledButton > ().state = ExpansionEnabledButton.ExpansionEnabledStates.Enabled;
			expansion4Button.GetComponent < Button > ().interactable = false;
		}
		// Activates the object held in selectExpansionsDialog as the last step, after every state
		// is set.
		selectExpansionsDialog.SetActive(true);
	}
	
	/// <summary>
	/// The flags are cleared first, so each confirmation records only the expansions now on.
	/// </summary>
	public void OKButtonPressed() {
		expansion1Used = expansion2Used = expansion3Used = expansion4Used = false;
		// Only the Enabled state counts; any other state leaves the flag false.
		if (expansion1Button.GetComponent < ExpansionEnabledButton >().state == ExpansionEnabledButton.ExpansionEnabledStates.Enabled) {
			expansion1Used = true;
		}
		if (expansion2Button.GetComponent < ExpansionEnabledButton >().state == ExpansionEnabledButton.ExpansionEnabledStates.Enabled) {
			expansion2Used = true;
		}
		if (expansion3Button.GetComponent < ExpansionEnabledButton >().state == ExpansionEnabledButton.ExpansionEnabledStates.Enabled) {
			expansion3Used = true;
		}
		if (expansion4Button.GetComponent < ExpansionEnabledButton >().state == ExpansionEnabledButton.ExpansionEnabledStates.Enabled) {
			expansion4Used = true;
		}
		// Deactivating this object ends the per-frame wait in MainControl's start coroutine.
		gameObject.SetActive(false);
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
