/*
 * Fills the achievements dialog. It decides which trophy objects are visible from the three base
 * villains plus each expansion whose PlayerPrefs value is 1. It then counts the visible trophies
 * and the ones that report completion, writes the tally into the title and opens the dialog
 * without zoom.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class TrophyCase : NotifyDialog
{
		public GameObject[] trophies;
		public GameObject titleText;

		public GameObject scrollBar;

		public override void CloseButtonPressed ()
		{
				gameObject.SetActive (false);
		}

		public void ShowDialog ()
		{
				int numComplete = 0;
				int total = 0;

				AdjustForVillains ();

				// Only active trophies count, so hidden villain-specific ones drop out of the
				// total. SetState runs on each visible trophy, and a true result counts as
				// complete, e.g. 12 visible with 5 true gives "Achievements - 5/12".
				for (int i = 0; i < trophies.Length; i++) {
						if (trophies [i].activeSelf) {
								total++;
								if (trophies [i].GetComponent<Achievement> ().SetState ()) {
										numComplete++;
								}
						}
				}
				titleText.GetComponent<Text> ().text = "Achievements - " + numComplete + "/" + total;

				base.ShowDialog (false);
				Debug.Log ("Completed TrophyCase.ShowDialog()");
		}

		/// <summary>
		/// Trophies not tied to a villain always show; villain-specific ones show only when their
		/// villain is in the list.
		/// </summary>
		void ShowTrophies (List<GameSettings.VillainIds> villains)
		{
				for (int i = 0; i < trophies.Length; i++) {
						if (trophies [i].GetComponent<Achievement> ().villainSpecific &&
																																																				  !villains.Contains (trophies [i].GetComponent<Achievement> ().villain)) {
								trophies [i].SetActive (false);
						} else {
								trophies [i].SetActive (true);
						}
				}
		}

		void AdjustForVillains ()
		{
				List<GameSettings.VillainIds> villains = new List<GameSettings.VillainIds> ();
				villains.Add (GameSettings.VillainIds.Arkayne);
				villains.Add (GameSettings.VillainIds.Donna);
				villains.Add (GameSettings.VillainIds.Quinn);
				if (PlayerPrefs.GetInt (Purchaser.expansion1) == 1) {
						villains.Add (Purchaser.GetVillainForProduct (Purchaser.expansion1));
				}
				if (PlayerPrefs.GetInt (Purchaser.expansion2) == 1) {
						villains.Add (Purchaser.GetVillainForProduct (Purchaser.expansion2));
				}
				if (PlayerPrefs.GetInt (Purchaser.expansion3) == 1) {
						villains.Add (Purchaser.GetVillainForProduct (Purchaser.expansion3));
				}
				if (PlayerPrefs.GetInt (Purchaser.expansion4) == 1) {
						villains.Add (Purchaser.GetVillainForProduct (Purchaser.expansion4));
				}

				ShowTrophies (villains);
		}

		void Update ()
		{
		}
}
