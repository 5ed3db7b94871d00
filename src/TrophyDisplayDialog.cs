/*
 * Shows one achievement: ShowDialog fills the title and description from AchievementSystem and
 * picks a texture by the achievement's difficulty. It then opens through the base NotifyDialog
 * with optional zoom, and closing only deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class TrophyDisplayDialog : NotifyDialog
{
		public GameObject descriptionText;
		public GameObject titleText;
		public GameObject achievementImage;

		public Texture hardImage;
		public Texture mediumImage;
		public Texture easyImage;

		public override void CloseButtonPressed ()
		{
				gameObject.SetActive (false);
		}

		/// <summary>
		/// A difficulty other than Easy, Medium or Hard matches no case. It leaves the previous
		/// texture in place, which may belong to the last achievement shown.
		/// </summary>
		public void SetImage (AchievementSystem.AchivementDifficulty difficulty)
		{
				switch (difficulty) {
				case AchievementSystem.AchivementDifficulty.Easy:
						achievementImage.GetComponent<RawImage> ().texture = easyImage;
						break;
				case AchievementSystem.AchivementDifficulty.Medium:
						achievementImage.GetComponent<RawImage> ().texture = mediumImage;
						break;
				case AchievementSystem.AchivementDifficulty.Hard:
						achievementImage.GetComponent<RawImage> ().texture = hardImage;
						break;
				}
		}

		public void ShowDialog (bool zoomIn, AchievementSystem.Achievements achievement)
		{
				descriptionText.GetComponent<Text> ().text = AchievementSystem.GetTrophyDescription (achievement);
				titleText.GetComponent<Text> ().text = AchievementSystem.GetTrophyName (achievement);
				SetImage (AchievementSystem.GetTrophyDifficulty (achievement));
				base.ShowDialog (zoomIn);
		}

		void Start ()
		{
		}

		void Update ()
		{
		}
}
