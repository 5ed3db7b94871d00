/*
 * Introduces the chosen villain. ShowDialog loads that villain's portrait into the RawImage on
 * imageArea and a backstory into the Text on textArea, plays the Disaster effect through the
 * SoundAudio on effectsAudio, and then opens the dialog through the NotifyDialog base. Each of the
 * eight villain ids selects its own inspector-assigned texture and its own fixed story string.
 * Content is written into shared UI objects rather than created, so whatever a case does not
 * overwrite stays from the previous showing. The portrait switch here duplicates the one in
 * VillainSpecialRulesDialog, so a new villain needs a case in both.
 */
using UnityEngine;
using UnityEngine.UI;

public class VillainIntroductionDialog : NotifyDialog {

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
	public GameObject effectsAudio;

	/// <summary>
	/// The switch has no default branch, so an id without a case leaves the previously shown
	/// texture in place. Jackson maps to ltJacksonTexture.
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
	/// Each story starts with a newline, and paragraphs are separated by blank lines. As with the
	/// portrait, there is no default branch, so an id without a case keeps the earlier text.
	/// VillainSpecialRulesDialog clears its text in that situation instead.
	/// </summary>
	private void SetVillainText (GameSettings.VillainIds villainId) {
		switch (villainId) {
			case GameSettings.VillainIds.Arkayne:
				textArea.GetComponent<Text>().text = "\nArkayne is angry. As the leader of a terrorist organization, he was none too pleased when over half his team was taken into custody by special forces agents in a surprise raid while he was away." +
													"\n\nNow Arkayne has hatched a plan and he is after weapons, money and the release of his captured men." +
													"\n\nHe has taken hostage 7 government officials who had nothing to do with the raid. But Arkayne doesn't care. They are disposable pawns.";
				break;
			case GameSettings.VillainIds.Donna:
				textArea.GetComponent<Text>().text = "\nDonna just got passed over for tenure. Again. That was the straw that broke the camel's back. Today her students were shocked when instead of lecture notes she pulled out two Glock 23s." +
													"\n\nDonna isn't letting go until she gets what she wants. She has decided this is the only way to make them understand how deserving she really is...";
				break;
			// The Quinn story refers to the villain as Edward, and the special-rules dialog uses
			// the same name for this id.
			case GameSettings.VillainIds.Quinn:
				textArea.GetComponent<Text>().text = "\nWith no medical insurance to cover treatments for his dying son, Edward has decided to take matters into his own hands. He has hijacked an entire floor at a local hospital." +
													"\n\nAs long as his son gets care, he won't kill any hostages. But the situation is volatile, and if Edward gets pushed too far, it could end in disaster. He just wants to save his son... no matter the cost.";
				break;
			case GameSettings.VillainIds.Connor:
				textArea.GetComponent<Text>().text = "\nConnor, the CEO of a billion dollar company just watched his empire crumble around him. The company stock has plummetted in value, falling by nearly 70% in two days." +
													"\n\nNow, the Board Of Directors has just informed Connor that he's being \"asked\" to step down. He does not have decisions such as this made for him. So he's decided to show the board members that HE is the one in charge. And it's not their position on the board that they are at risk of losing. The stakes are much, much higher.";
				break;
			case GameSettings.VillainIds.Rolph:
				textArea.GetComponent<Text>().text = "\nRolph Pedersen has always been the brains behind the criminal operations of the Pedersen crime family. His brother Dolph is more the, well, blood and carnage." +
													"\n\nThe twins are in a bit of trouble after an informant from a rival family tipped the Feds off to one of the Pedersens' smuggling schemes. Now they're stuck inside the Port Authority offices where they've taken 9 employees hostage. Their first priority is escape, but they figure they might as well try to get something out of this ordeal too.";
				break;
			case GameSettings.VillainIds.Dolph:
				// Dolph's story is a single paragraph split by single line breaks, unlike the
				// blank-line spacing in the other stories.
				textArea.GetComponent<Text>().text = "\nDolph Pedersen stays quiet most of the time. He lets his Beretta do the talking...\nor his brass knuckles...\nor his 8 inch buck knife...\nor his assault rifle...\nor his car...\nor his baseball bat...\nor his crow bar...\nor his machete...\nor his samurai sword...\nor his dynamite...\nor his bare hands\nor...well, you get the picture.";
				break;
			case GameSettings.VillainIds.Jackson:
				textArea.GetComponent<Text>().text = "\nLieutenant Jackson is in trouble. He is being framed for the murder of the Chief Of Police. Believing he had no other option, he's taken some administrative workers hostage at the station in an attempt to gather evidence and buy himself some time." +
													"\n\nTempers are short and so is time. Unlike most of the others on the force, you actually believe Jackson when he says he didn't do it. Now you need to keep him alive and find proof.";
				break;
			case GameSettings.VillainIds.Gonzalo:
				textArea.GetComponent<Text>().text = "\nGonzalo never expected he'd be driving across three states to get over the border. He doesn't feel like he has much choice in the matter since he just shot and killed an undercover cop. His best hope to salvage the last four years of progression with his drug cartel is to get the hell out of America." +
													"\n\nHe's hijacked a city bus and is forcing a hostage to drive, making for a very difficult hostage situation.";
				break;
		}
	}

	/// <summary>
	/// Hides the base ShowDialog with a variant that takes the villain to display.
	/// </summary>
	public void ShowDialog (GameSettings.VillainIds villainId) {
		// Portrait and text are filled in before the base ShowDialog runs, so the dialog opens
		// with the new content already in place.
		SetVillainPortrait(villainId);
		SetVillainText(villainId);
		// The effect goes through SoundAudio's immediate one-shot Play, so it can overlap any
		// effect already sounding. effectsAudio must carry a SoundAudio component.
		effectsAudio.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.Disaster);
		base.ShowDialog();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
