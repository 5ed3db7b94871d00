/*
 * Shows the loading dialog that appears before the game scene loads. ShowDialog sets the villain's
 * portrait and a start or resume message, then activates the object, and each activation runs
 * OnEnable's fade-in and slow zoom.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PleaseWaitDialog : MonoBehaviour {
	public Texture arkayneTexture;
	public Texture donnaTexture;
	public Texture quinnTexture;
	public Texture connorTexture;
	public Texture rolphTexture;
	public Texture jacksonTexture;
	public Texture gonzaloTexture;
	public GameObject villainImage;
	public GameObject textField;

	public void ShowDialog(GameSettings.LaunchTypes launchType, GameSettings.VillainIds villain) {
		// A villain with no case here leaves whatever texture the image already had.
		switch(villain) {
		case GameSettings.VillainIds.Arkayne:
			villainImage.GetComponent < RawImage > ().texture = arkayneTexture;	
			break;
		case GameSettings.VillainIds.Donna:
			villainImage.GetComponent < RawImage > ().texture = donnaTexture;
			break;
		case GameSettings.VillainIds.Quinn:
			villainImage.GetComponent < RawImage > ().texture = quinnTexture;
			break;
		case GameSettings.VillainIds.Connor:
			villainImage.GetComponent < RawImage > ().texture = connorTexture;
			break;
		case GameSettings.VillainIds.Rolph:
			villainImage.GetComponent < RawImage > ().texture = rolphTexture;
			break;
		case GameSettings.VillainIds.Jackson:
			villainImage.GetComponent < RawImage > ().texture = jacksonTexture;
			break;
		case GameSettings.VillainIds.Gonzalo:
			villainImage.GetComponent < RawImage > ().texture = gonzaloTexture;
			break;
		}
		// Any launch type other than StartNew gets the resume wording.
		if(launchType == GameSettings.LaunchTypes.StartNew) {
			textField.GetComponent < Text > ().text = "Preparing To Enter Negotiation. Please Wait...";
		} else {
			textField.GetComponent < Text > ().text = "Preparing To Resume Negotiation. Please Wait...";
		}
		gameObject.SetActive (true);
	}
	
	void OnEnable() {
		// From() fades alpha from 0 up to its current value in half a second. The scale heads to
		// 1.7 over 20 seconds, far longer than the one-second wait before MainControl loads the
		// next scene.
		gameObject.GetComponent < CanvasGroup > ().DOFade (0.0f, 0.5f).From ();
		gameObject.transform.DOScale (1.7f, 20.0f);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
