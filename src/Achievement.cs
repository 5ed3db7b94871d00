/*
 * Shows one trophy's name at start, opens the trophy dialog when pressed, and dims its image when
 * the saved preference for that trophy is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Achievement : MonoBehaviour
{
	public AchievementSystem.Achievements achievement;

	public bool villainSpecific;

	public GameSettings.VillainIds villain;

	public GameObject achievementImage;

	public GameObject trophyDisplayDialog;

	public GameObject achivementTitle;

	public void AchievementButtonPressed()
	{
		trophyDisplayDialog.GetComponent<TrophyDisplayDialog>().ShowDialog(false, achievement);
	}

	public bool SetState()
	{
		bool result = true;
		// A missing key also reads as 0, so unearned trophies get half alpha and return false.
		if (PlayerPrefs.GetInt(AchievementSystem.GetResourceForTrophy(achievement)) == 0)
		{
			result = false;
			Color color = achievementImage.GetComponent<RawImage>().color;
			achievementImage.GetComponent<RawImage>().color = new Color(color.r, color.g, color.b, 0.5f);
		}
		return result;
	}

	private void Start()
	{
		achivementTitle.GetComponent<Text>().text = AchievementSystem.GetTrophyName(achievement);
	}

	private void Update()
	{
	}
}
