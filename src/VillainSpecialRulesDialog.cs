/*
 * Shows a villain's portrait alongside a summary of that villain's special game rules before
 * opening the dialog through the NotifyDialog base. ShowDialog sets the RawImage on imageArea from
 * one of eight inspector-assigned textures and writes a fixed rules text into the Text on
 * textArea, with no sound. Arkayne has a portrait case but no rules case, so this dialog can open
 * with an empty text area. The portrait switch duplicates the one in VillainIntroductionDialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class VillainSpecialRulesDialog : NotifyDialog {

	public Texture arkayneTexture;
	public Texture donnaTexture;
	public Texture quinnTexture;
	public Texture connorTexture;
	public Texture rolphTexture;
	public Texture dolphTexture;
	public Texture ltJacksonTexture;
	public Texture gonzaloTexture;

	public GameObject imageArea;
	public GameObject textArea;

	/// <summary>
	/// There is no default branch, so an unmatched id keeps the texture from the previous showing.
	/// </summary>
	private void SetVillainPortrait (GameSettings.VillainIds villainId) {
		switch (villainId) {
			case GameSettings.VillainIds.Arkayne:
				imageArea.GetComponent<RawImage>().texture = arkayneTexture;
				break;
			case GameSettings.VillainIds.Donna:
				imageArea.GetComponent<RawImage>().texture = donnaTexture;
				break;
			case GameSettings.VillainIds.Quinn:
				imageArea.GetComponent<RawImage>().texture = quinnTexture;
				break;
			case GameSettings.VillainIds.Connor:
				imageArea.GetComponent<RawImage>().texture = connorTexture;
				break;
			case GameSettings.VillainIds.Rolph:
				imageArea.GetComponent<RawImage>().texture = rolphTexture;
				break;
			case GameSettings.VillainIds.Dolph:
				imageArea.GetComponent<RawImage>().texture = dolphTexture;
				break;
			case GameSettings.VillainIds.Jackson:
				imageArea.GetComponent<RawImage>().texture = ltJacksonTexture;
				break;
			case GameSettings.VillainIds.Gonzalo:
				imageArea.GetComponent<RawImage>().texture = gonzaloTexture;
				break;
		}
	}

	/// <summary>
	/// Only seven villains have rules text; Arkayne and any other id without a case fall to the
	/// default, which clears the text rather than leaving earlier text behind.
	/// </summary>
	private void SetVillainText (GameSettings.VillainIds villainId) {
		switch (villainId) {
			case GameSettings.VillainIds.Donna:
				textArea.GetComponent<Text>().text = "\nDonna is unpredictable and has the following special rules:" +
													"\n\n• She releases a hostage whenever you roll two 6s." +
													"\n\n• She kills a hostage whenever you roll two 1s.";
				break;
			case GameSettings.VillainIds.Quinn:
				textArea.GetComponent<Text>().text = "\nEdward Quinn doesn't really want to harm anyone and has the following special rules:" +
													"\n\n• Whenever a hostage would be killed, the threat goes up instead, however..." +
													"\n\n• If the threat ever reaches K, you lose." +
													"\n\n• Edward will surrender when the hostage count reaches 0.";
				break;
			case GameSettings.VillainIds.Connor:
				textArea.GetComponent<Text>().text = "\nConnor is very impatient when this negotiation starts and has the following special rules:" +
													"\n\n• You may not play more than 4 conversation cards in a single conversation." +
													"\n\nThere is a major demand, already revealed at the start of the game, that can be conceded to cancel this effect.";
				break;
			case GameSettings.VillainIds.Rolph:
				textArea.GetComponent<Text>().text = "\nTo win this negotiation, you need to defeat both Rolph and Dolph. Rolph has the following special rules: " +
													"\n\n• Once per turn, if the Threat Level is at K, you may play a conversation card on top of Rolph's card to reduce the threat by 1.";
				break;
			// Dolph's rules use single line breaks between statements rather than the bullet
			// layout used by the others.
			case GameSettings.VillainIds.Dolph:
				textArea.GetComponent<Text>().text = "\nDolph Pedersen enters play if his brother Rolph is captured or eliminated. " +
													"\nHe immediately kills all remaining hostages and the current conversation will end." +
													"\nRed terror cards will be discarded from the Terror deck with no affect and the Threat will be set to 5." +
													"\nAll Major and Minor demands currently in play will be discarded and a new Escape demand will be drawn.";
				break;
			case GameSettings.VillainIds.Jackson:
				textArea.GetComponent<Text>().text = "\nLieutenant Jackson  has the following special rules: " +
													"\n• He may never be eliminated." +
													"\n• If one hostage is killed, you lose. There are new conversation cards available that can help you keep the hostages alive." +
													"\n• Some hostages will develop Stockholm Syndrome and will sympathize with Lieutenant Jackson. You cannot win the game as long as any hostages have Stockholm Syndrome." +
													"\n• If there are ever 5 hostages with Stockholm Syndrome, you lose.";
				break;
			case GameSettings.VillainIds.Gonzalo:
				// Gonzalo's text points the player to a Bus Status area in the play screen for the
				// bus location and movement.
				textArea.GetComponent<Text>().text = "\nGonzalo  has the following special rules: " +
													"\n\n• He may not be eliminated or captured while the bus is moving." +
													"\n• If Gonzalo's bus is moving you will lose 1 conversation point at the start of every conversation." +
													"\n• The bus location also introduces a special effect." +
													"\n\nDuring play, tap the Bus Status area below Gonzalo's portrait to see the bus location and whether or not the bus is moving.";
				break;
			default:
				// Clearing the text ensures a villain without special rules never shows another
				// villain's rules.
				textArea.GetComponent<Text>().text = string.Empty;
				break;
		}
	}

	/// <summary>
	/// Hides the base ShowDialog with a villain-specific variant. The content is set first, so it
	/// is in place when the dialog appears.
	/// </summary>
	public void ShowDialog (GameSettings.VillainIds villainId) {
		SetVillainPortrait(villainId);
		SetVillainText(villainId);
		base.ShowDialog();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
