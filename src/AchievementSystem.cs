/*
 * Keeps a record of which achievements the player has earned. There is one bool per achievement in
 * memory and one integer per achievement in PlayerPrefs, stored under the key that
 * GetResourceForTrophy returns. Start and every AchieveTrophy call run Restore, which reloads all
 * the flags from PlayerPrefs, while Save writes 1 for each flag that is set. When a game ends,
 * CheckForEndOfGameAchievements reads the stored win total and the GameControl on the same
 * GameObject. It tests each achievement that is still unearned through a private CheckFor method
 * and awards the passing ones one after another through AchieveTrophy, which plays a notification,
 * waits for the trophy dialog to close, then stores the award.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Must share its GameObject with a GameControl component, because every check method reads
/// counters, decks and flags straight from gameObject.GetComponent&lt;GameControl&gt;(). The public
/// lookups that turn an Achievements value into a key, name, description or difficulty are static
/// and need no instance.
/// </summary>
public class AchievementSystem : MonoBehaviour {

	/// <summary>
	/// Each bool ending in Obtained mirrors one Achievements value. Restore sets it from
	/// PlayerPrefs, Save persists it when true, and CheckForEndOfGameAchievements tests it before
	/// running the matching check, so an achievement already earned is skipped.
	/// </summary>
	public bool threeConsecWinsObtained;
	public bool rescueWhileKObtained;

	public bool eliminateTurn3Obtained;
	public bool winAfterEscapeDemandObtained;

	public bool rescue5PlusObtained;
	public bool threatReduce4PlusObtained;

	public bool winIn5TurnsObtained;

	public bool winBeforePivotalObtained;

	/// <summary>
	/// Win-count tiers. The nested chain in CheckForEndOfGameAchievements reads these from the
	/// highest tier down and stops at the first one that is already obtained.
	/// </summary>
	public bool wins10Obtained;
	public bool wins25Obtained;
	public bool wins50Obtained;
	public bool wins100Obtained;
	public bool wins250Obtained;
	public bool wins500Obtained;
	public bool wins1000Obtained;

	/// <summary>
	/// The per-villain groups follow. At the end of a game only the checks for the villain id
	/// passed to CheckForEndOfGameAchievements are run.
	/// </summary>
	public bool arkayneZeroDeathsObtained;
	public bool arkayneNoDemandsObtained;
	public bool arkayne5DiceObtained;
	public bool arkayneNoRevealDemandsObtained;
	public bool arkayneElimObtained;

	public bool donnaThreatSObtained;
	public bool donnaMoreHostagesObtained;
	public bool donnaBothDemandsRevealedObtained;
	public bool donnaDoubleSpecialObtained;
	public bool donnaSpecialRerollObtained;

	public bool quinnMedicalCareObtained;
	public bool quinnElimObtained;
	public bool quinn6ConvObtained;
	public bool quinnThreat6Obtained;

	public bool connorConcedeRetractFistTurnObtained;
	public bool connorParachuteSaves2Obtained;
	public bool connorWinWithInternalInfluenceObtained;
	public bool connorConcedeLeerThreat6Obtained;
	public bool connorWinWoRetractObtained;
	public bool connorWinWoRevengeObtained;

	/// <summary>
	/// This group serves both the Rolph and the Dolph villain ids; the end-of-game branch treats
	/// either id the same way.
	/// </summary>
	public bool rolphWinSpeedboatObtained;
	public bool rolphWinWantToLiveObtained;
	public bool rolphWinCaptureObtained;
	public bool rolphWinReasonObtained;
	public bool rolphElimDolphObtained;

	public bool jacksonExtraWorkObtained;
	public bool jacksonAllBluesObtained;
	public bool jacksonDoubleDemandsObtained;
	public bool jacksonNickOfTimeObtained;
	public bool jacksonStockholmStrikeObtained;
	public bool jacksonStockholmStarObtained;

	public bool gonzaloWinAllLocationsObtained;
	public bool gonzaloWinBorderObtained;
	public bool gonzaloWinCityHostageObtained;
	public bool gonzaloTacticsObtained;
	public bool gonzaloFastStopObtained;

	// public stuff for UI
	public GameObject trophyDialog;
	/// <summary>
	/// Must carry a TrophyAchievementNotify component, since AchieveTrophy fetches it and runs its
	/// ShowDialog and HideDialog coroutines around the pause.
	/// </summary>
	public GameObject achievementGainedNotify;
	/// <summary>
	/// Seconds the notification stays up between ShowDialog finishing and HideDialog starting. It
	/// is passed to WaitForSeconds, so it is measured in scaled game time.
	/// </summary>
	public float achieveNotifyPause;


	/// <summary>
	/// Earned only when the three PlayerPrefs keys ArkayneConsecWin, DonnaConsecWin and
	/// QuinnConsecWin each hold exactly 1. This class only reads these keys and never writes them,
	/// so their values come entirely from code elsewhere.
	/// </summary>
	bool CheckForThreeConsecWins()
	{
		bool earned = false;

		// Each GetInt defaults to 0, so a key that was never written fails the test, and a stored
		// value such as 2 fails just as 0 does.
		if (PlayerPrefs.GetInt("ArkayneConsecWin", 0) == 1 &&
			PlayerPrefs.GetInt("DonnaConsecWin", 0) == 1 &&
			PlayerPrefs.GetInt("QuinnConsecWin", 0) == 1)
		{
			earned = true;
		}

		return earned;
	}

	/// <summary>
	/// Passes if any one of the six escape-demand conceded flags on GameControl is set; conceding
	/// several counts the same as conceding one. The speedboat-with-explosives flag read by the
	/// Rolph check is not among these six.
	/// </summary>
	bool CheckForWinAfterEscapeDemand()
	{
		bool earned = false;

		if (gameObject.GetComponent <GameControl>().escapeDemandArmoredCarConceded ||
			gameObject.GetComponent<GameControl>().escapeDemandBusConceded ||
			gameObject.GetComponent<GameControl>().escapeDemandHelicopterConceded ||
			gameObject.GetComponent<GameControl>().escapeDemandJetConceded ||
			gameObject.GetComponent<GameControl>().escapeDemandOpenTheBorderConceded ||
			gameObject.GetComponent<GameControl>().escapeDemandSpeedboatConceded)
		{
			earned = true;
		}

		return earned;
	}

	/// <summary>
	/// A convCount of 5 or less passes, so 5 passes and 6 fails. A count of 0 would also pass.
	/// </summary>
	bool CheckForWinIn5Turns()
	{
		bool earned = false;

		if (gameObject.GetComponent<GameControl>().convCount <= 5)
		{
			earned = true;
		}

		return earned;
	}

	/// <summary>
	/// Passes when exactly one card remains in the terror deck. With 0 cards left this check fails
	/// and CheckForJacksonNickOfTimeWin, which wants 0, passes instead, so the two can never both
	/// pass for the same deck state.
	/// </summary>
	bool CheckForWinBeforePivotal()
	{
		bool earned = false;

		if (gameObject.GetComponent<GameControl>().terrorDeck.GetComponent<Deck>().cardCount == 1)
		{
			earned = true;
		}

		return earned;
	}

	/// <summary>
	/// Reads the value of the Counter component on GameControl's killed-hostage counter object, and
	/// only a value of exactly 0 earns it.
	/// </summary>
	bool CheckForArkayneZeroDeaths()
	{
		bool earned = false;

		if (gameObject.GetComponent<GameControl>().killedHostageCounter.GetComponent<Counter>().GetValue() == 0)
		{
			earned = true;
		}

		return earned;
	}

	/// <summary>
	/// Earned only when GameControl's demandConceded flag is still false at the end of the game.
	/// The kinds of demand that set the flag are decided by GameControl, not here.
	/// </summary>
	bool CheckForArkayneNoDemands()
	{
		bool earned = false;

		if (!gameObject.GetComponent<GameControl>().demandConceded)
		{
			earned = true;
		}

		return earned;
	}

	/// <summary>
	/// A revealedDemandsCnt of 0 or 1 passes, while 2 or more fails.
	/// </summary>
	bool CheckForArkayneNoRevealDemands()
	{
		bool earned = false;

		if (gameObject.GetComponent<GameControl>().revealedDemandsCnt <= 1)
		{
			earned = true;
		}

		return earned;
	}

	/// <summary>
	/// Passes only when the threat counter's value is exactly 0.
	/// </summary>
	bool CheckForDonnaThreatS()
	{
		bool earned = false;

		if (gameObject.GetComponent<GameControl>().threatCounter.GetComponent<Counter>().GetValue() == 0)
		{
			earned = true;
		}

		return earned;
	}

	/// <summary>
	/// Adds three counters and passes only when their total is greater than 12.
	/// </summary>
	bool CheckForDonnaMoreHostages()
	{
		bool earned = false;

		// For example, 3 killed, 6 held and 4 escaped gives 13, which passes. A total of exactly
		// 12, such as 4 + 4 + 4, fails because the comparison is strict.
		if (gameObject.GetComponent<GameControl>().killedHostageCounter.GetComponent<Counter>().GetValue() + gameObject.GetComponent<GameControl>().heldHostageCounter.GetComponent<Counter>().GetValue() + gameObject.GetComponent<GameControl>().escapedHostageCounter.GetComponent<Counter>().GetValue() > 12)
		{
			earned = true;
		}

		return earned;
	}

	/// <summary>
	/// This check and the Quinn checks below are thin wrappers: each returns one GameControl flag
	/// as it stands at the end of the game and adds no condition of its own.
	/// </summary>
	bool CheckForQuinnMedicalCare()
	{
		bool earned = false;

		if (gameObject.GetComponent<GameControl>().majorDemandMedicalCareConceded)
		{
			earned = true;
		}

		return earned;
	}

	bool CheckForQuinnElim()
	{
		bool earned = false;

		if (gameObject.GetComponent<GameControl>().quinnEliminatedLastTurn)
		{
			earned = true;
		}

		return earned;
	}

	bool CheckForQuinnThreat6()
	{
		bool earned = false;

		if (gameObject.GetComponent<GameControl>().quinnThreatAt6)
		{
			earned = true;
		}

		return earned;
	}

	/// <summary>
	/// Collects internal influence cards from three places, namely the player's hand, the
	/// played-cards deck and the available-for-purchase deck, and counts them together.
	/// </summary>
	bool CheckForConnorWinWithInternalInfluence()
	{
		bool earned = false;

		// The list from the hand serves as the accumulator, and the next two lines append their
		// results to it before the count is taken.
		System.Collections.Generic.List <DeckCard> list = gameObject.GetComponent<GameControl>().playerHandGO.GetComponent<Deck>().GetInternalInfluenceCards();
		list.AddRange(gameObject.GetComponent<GameControl>().playedCardsDeck.GetComponent<Deck>().GetInternalInfluenceCards());
		// The purchase pile is read through its AvailableForPurchaseDeck component rather than
		// Deck; both expose GetInternalInfluenceCards.
		list.AddRange(gameObject.GetComponent<GameControl>().availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().GetInternalInfluenceCards());

		// The combined count must be exactly 3, so both 2 and 4 fail.
		if (list.Count == 3)
		{
			earned = true;
		}

		return earned;
	}

	/// <summary>
	/// Passes when the termination major demand was never conceded, which GameControl records in
	/// majorDemandTerminationConceded.
	/// </summary>
	bool CheckForConnorWinWoRetract()
	{
		bool earned = false;

		if (!gameObject.GetComponent<GameControl>().majorDemandTerminationConceded)
		{
			earned = true;
		}
		
		return earned;
	}

	/// <summary>
	/// Looks up the major demand card named "Revenge!" and passes only if that card exists and its
	/// DeckCard is still face down at the end of the game.
	/// </summary>
	bool CheckForConnorWinWoRevenge()
	{
		bool earned = false;

		// The name must match the card exactly, including the exclamation mark. A result of -1
		// means no card matched.
		int idx = gameObject.GetComponent<GameControl>().majorDemandDeck.GetComponent<MajorDemandDeck>().GetCardIdxForName("Revenge!");
		// The idx test comes first and && short-circuits, so cards[idx] is never indexed with -1.
		// A missing card therefore means the achievement is not earned.
		if (idx != -1 &&
		    !gameObject.GetComponent<GameControl>().majorDemandDeck.GetComponent<MajorDemandDeck>().cards[idx].GetComponent<DeckCard>().isFaceUp)
		{
			earned = true;
		}
		
		return earned;
	}

	/// <summary>
	/// Reads the speedboat-with-explosives conceded flag, which is separate from the plain
	/// speedboat flag that CheckForWinAfterEscapeDemand tests.
	/// </summary>
	bool CheckForRolphWinSpeedboat()
	{
		bool earned = false;

		if (gameObject.GetComponent<GameControl>().escapeDemandSpeedboatExplosivesConceded)
		{
			earned = true;
		}

		return earned;
	}

	/// <summary>
	/// This check and the next two each return a single GameControl flag unchanged.
	/// </summary>
	bool CheckForRolphWinWantToLive()
	{
		bool earned = false;
		
		if (gameObject.GetComponent<GameControl>().majorDemandWantToLiveConceded)
		{
			earned = true;
		}
		
		return earned;
	}

	bool CheckForRolphWinReason()
	{
		bool earned = false;
		
		if (gameObject.GetComponent<GameControl>().reasonedWithRolph)
		{
			earned = true;
		}
		
		return earned;
	}

	bool CheckForRolphElimDolph()
	{
		bool earned = false;
		
		if (gameObject.GetComponent<GameControl>().dolphEliminatedFirst)
		{
			earned = true;
		}
		
		return earned;
	}

	/// <summary>
	/// Requires both rolphCaptured and dolphCaptured, so capturing only one of the two fails.
	/// </summary>
	bool CheckForRolphWinCapture()
	{
		bool earned = false;
		
		if (gameObject.GetComponent<GameControl>().rolphCaptured && gameObject.GetComponent<GameControl>().dolphCaptured)
		{
			earned = true;
		}
		
		return earned;
	}

	/// <summary>
	/// A maxStockholmSyndromeCount of 3 or more passes, so 3 passes and 2 fails.
	/// </summary>
	bool CheckForJacksonExtraWorkWin()
	{
		bool earned = false;
		
		if (gameObject.GetComponent<GameControl>().maxStockholmSyndromeCount >= 3)
		{
			earned = true;
		}
		
		return earned;
	}

	/// <summary>
	/// Passes when the terror deck's cardCount is 0. It is the counterpart of
	/// CheckForWinBeforePivotal, which wants exactly 1.
	/// </summary>
	bool CheckForJacksonNickOfTimeWin()
	{
		bool earned = false;
		
		if (gameObject.GetComponent<GameControl>().terrorDeck.GetComponent<Deck>().cardCount == 0)
		{
			earned = true;
		}

		return earned;
	}

	/// <summary>
	/// Each of the three difficulty keys must hold a value above 0, and a missing key reads as 0.
	/// As with the consecutive-win keys, this class only reads them.
	/// </summary>
	bool CheckForJacksonStockholmStarWin()
	{
		bool earned = false;
		
		if (PlayerPrefs.GetInt("JacksonEasyWin", 0) > 0 &&
		    PlayerPrefs.GetInt("JacksonNormalWin", 0) > 0 &&
		    PlayerPrefs.GetInt("JacksonHardWin", 0) > 0)
		{
			earned = true;
		}

		return earned;
	}

	/// <summary>
	/// Passes when the location deck's cardCount has reached 0.
	/// </summary>
	bool CheckForGonzaloWinAllLocations()
	{
		bool earned = false;
		
		if (gameObject.GetComponent<GameControl>().locationDeck.GetComponent<Deck>().cardCount == 0)
		{
			earned = true;
		}

		return earned;
	}

	/// <summary>
	/// Returns GameControl's hostageTakenInCity flag unchanged.
	/// </summary>
	bool CheckForGonzaloWinCityHostage()
	{
		bool earned = false;
		
		if (gameObject.GetComponent<GameControl>().hostageTakenInCity)
		{
			earned = true;
		}

		return earned;
	}

	/// <summary>
	/// Reads the same escapeDemandOpenTheBorderConceded flag that CheckForWinAfterEscapeDemand
	/// tests. A Gonzalo win through this demand can therefore earn both achievements in one run if
	/// neither was obtained before.
	/// </summary>
	bool CheckForGonzaloWinBorder()
	{
		bool earned = false;
		
		if (gameObject.GetComponent<GameControl>().escapeDemandOpenTheBorderConceded)
		{
			earned = true;
		}

		return earned;
	}

	/// <summary>
	/// A coroutine meant to be started with StartCoroutine after a game. It awards at most one
	/// win-count tier, then the four general checks, then the checks for the given villain. Each
	/// award is awaited before the next test, so dialogs never overlap. Because every AchieveTrophy
	/// ends with Restore, flags read later in the same run already reflect awards made earlier in
	/// it.
	/// </summary>
	public IEnumerator CheckForEndOfGameAchievements(GameSettings.VillainIds villain)
	{
		// The stored total is only read here and never incremented. Whether the game that just
		// ended is included depends on when Wins was last written.
		int numWins = PlayerPrefs.GetInt("Wins", 0);

		// award whatever wins we can given how many negotiations we've won
		// (e.g.: if the player has been updated from a previous version and has already won 28 times,
		// instead of getting the 10 Win and 25 Win achievements at the same time, just get 25 Wins)
		if (!wins1000Obtained)
		{
			// The chain descends from 1000 to 10 and stops at the first tier that is either
			// reached or already obtained. With 60 wins and nothing obtained, it falls past 1000,
			// 500, 250 and 100 and awards Wins50. With 700 wins and Wins500 already obtained, it
			// stops at that flag and awards nothing, because every lower test sits inside its else
			// branch.
			if (numWins >= 1000)
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.Wins1000));
			}
			else if (!wins500Obtained)
			{
				if (numWins >= 500)
				{
					yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.Wins500));
				}
				else if (!wins250Obtained)
				{
					if (numWins >= 250)
					{
						yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.Wins250));
					}
					else if (!wins100Obtained)
					{
						if (numWins >= 100)
						{
							yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.Wins100));
						}
						else if (!wins50Obtained)
						{
							if (numWins >= 50)
							{
								yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.Wins50));
							}
							else if (!wins25Obtained)
							{
								if (numWins >= 25)
								{
									yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.Wins25));
								}
								else if (!wins10Obtained)
								{
									if (numWins >= 10)
									{
										yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.Wins10));
									}
								}
							}
						}
					}
				}
			}
		}
		
		// The general checks run for every villain. The Obtained flag is tested first, so the
		// check method itself only runs while the achievement is still unearned.
		if (!threeConsecWinsObtained && CheckForThreeConsecWins())
		{
			yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.ThreeConsecWins));
		}
		if (!winAfterEscapeDemandObtained && CheckForWinAfterEscapeDemand())
		{
			yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.WinAfterEscapeDemand));
		}
		if (!winIn5TurnsObtained && CheckForWinIn5Turns())
		{
			yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.WinIn5Turns));
		}
		if (!winBeforePivotalObtained && CheckForWinBeforePivotal())
		{
			yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.WinBeforePivotal));
		}

		// per-villain checks
		if (villain == GameSettings.VillainIds.Arkayne)
		{
			// Only one villain branch runs per call, chosen by the villain id passed in. Within a
			// branch, the checks run in the order written, and each award finishes before the next
			// check.
			if (!arkayneZeroDeathsObtained && CheckForArkayneZeroDeaths())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.ArkayneZeroDeaths));
			}
			if (!arkayneNoDemandsObtained && CheckForArkayneNoDemands())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.ArkayneNoDemands));
			}
			if (!arkayneNoRevealDemandsObtained && CheckForArkayneNoRevealDemands())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.ArkayneNoRevealDemands));
			}
		}
		else if (villain == GameSettings.VillainIds.Donna)
		{
			if (!donnaThreatSObtained && CheckForDonnaThreatS())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.DonnaThreatS));
			}
			if (!donnaMoreHostagesObtained && CheckForDonnaMoreHostages())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.DonnaMoreHostages));
			}
		}
		else if (villain == GameSettings.VillainIds.Quinn)
		{
			if (!quinnMedicalCareObtained && CheckForQuinnMedicalCare())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.QuinnMedicalCare));
			}
			if (!quinnElimObtained && CheckForQuinnElim())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.QuinnElim));
			}
			if (!quinnThreat6Obtained && CheckForQuinnThreat6())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.QuinnThreat6));
			}
		}
		else if (villain == GameSettings.VillainIds.Connor)
		{
			if (!connorWinWithInternalInfluenceObtained && CheckForConnorWinWithInternalInfluence())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.ConnorWinWithInternalInfluence));
			}
			if (!connorWinWoRetractObtained && CheckForConnorWinWoRetract())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.ConnorWinWoRetract));
			}
			if (!connorWinWoRevengeObtained && CheckForConnorWinWoRevenge())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.ConnorWinWoRevenge));
			}
		}
		else if (villain == GameSettings.VillainIds.Rolph || villain == GameSettings.VillainIds.Dolph)
		{
			// Reached for both the Rolph and the Dolph ids, so a game against either one can earn
			// these five.
			if (!rolphWinSpeedboatObtained && CheckForRolphWinSpeedboat())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.RolphWinSpeedboat));
			}
			if (!rolphWinWantToLiveObtained && CheckForRolphWinWantToLive())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.RolphWinWantToLive));
			}
			if (!rolphWinReasonObtained && CheckForRolphWinReason())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.RolphWinReason));
			}
			if (!rolphElimDolphObtained && CheckForRolphElimDolph())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.RolphElimDolph));
			}
			if (!rolphWinCaptureObtained && CheckForRolphWinCapture())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.RolphWinCapture));
			}
		}
		else if (villain == GameSettings.VillainIds.Jackson)
		{
			// The Jackson checks mix game-state tests with a PlayerPrefs test. StockholmStar
			// depends only on the stored per-difficulty win keys, not on the game just played.
			if (!jacksonExtraWorkObtained && CheckForJacksonExtraWorkWin())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.JacksonExtraWork));
			}
			if (!jacksonNickOfTimeObtained && CheckForJacksonNickOfTimeWin())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.JacksonNickOfTime));
			}
			if (!jacksonStockholmStarObtained && CheckForJacksonStockholmStarWin())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.JacksonStockholmStar));
			}
		}
		else if (villain == GameSettings.VillainIds.Gonzalo)
		{
			// Border is tested before all-locations and city-hostage, so when several pass, its
			// dialog is shown first.
			if (!gonzaloWinBorderObtained && CheckForGonzaloWinBorder())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.GonzaloWinBorder));
			}
			if (!gonzaloWinAllLocationsObtained && CheckForGonzaloWinAllLocations())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.GonzaloWinAllLocations));
			}
			if (!gonzaloWinCityHostageObtained && CheckForGonzaloWinCityHostage())
			{
				yield return StartCoroutine(AchieveTrophy(AchievementSystem.Achievements.GonzaloWinCityHostage));
			}
		}
	}

	/// <summary>
	/// Writes 1 under the key of every achievement whose flag is true and leaves the others alone.
	/// It never writes 0, so clearing a flag in memory and then saving does not remove an earned
	/// achievement from PlayerPrefs.
	/// </summary>
	public void Save()
	{
		if (threeConsecWinsObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.ThreeConsecWins), 1);
		}
		if (rescueWhileKObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.RescueWhileK), 1);
		}
		if (eliminateTurn3Obtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.EliminateTurn3), 1);
		}
		if (winAfterEscapeDemandObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.WinAfterEscapeDemand), 1);
		}
		if (rescue5PlusObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.Rescue5Plus), 1);
		}
		if (threatReduce4PlusObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.ThreatReduce4Plus), 1);
		}
		if (winIn5TurnsObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.WinIn5Turns), 1);
		}
		if (winBeforePivotalObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.WinBeforePivotal), 1);
		}
		if (wins10Obtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.Wins10), 1);
		}
		if (wins25Obtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.Wins25), 1);
		}
		if (wins50Obtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.Wins50), 1);
		}
		if (wins100Obtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.Wins100), 1);
		}
		if (wins250Obtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.Wins250), 1);
		}
		if (wins500Obtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.Wins500), 1);
		}
		if (wins1000Obtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.Wins1000), 1);
		}
		if (arkayneZeroDeathsObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.ArkayneZeroDeaths), 1);
		}
		if (arkayneNoDemandsObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.ArkayneNoDemands), 1);
		}
		if (arkayne5DiceObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.Arkayne5Dice), 1);
		}
		if (arkayneNoRevealDemandsObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.ArkayneNoRevealDemands), 1);
		}
		if (arkayneElimObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.ArkayneElim), 1);
		}
		if (donnaThreatSObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.DonnaThreatS), 1);
		}
		if (donnaMoreHostagesObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.DonnaMoreHostages), 1);
		}
		if (donnaBothDemandsRevealedObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.DonnaBothDemandsRevealed), 1);
		}
		if (donnaDoubleSpecialObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.DonnaDoubleSpecial), 1);
		}
		if (donnaSpecialRerollObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.DonnaSpecialReroll), 1);
		}
		if (quinnMedicalCareObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.QuinnMedicalCare), 1);
		}
		if (quinnElimObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.QuinnElim), 1);
		}
		if (quinn6ConvObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.Quinn6Conv), 1);
		}
		if (quinnThreat6Obtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.QuinnThreat6), 1);
		}
		if (connorConcedeRetractFistTurnObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.ConnorConcedeRetractFistTurn), 1);
		}
		if (connorParachuteSaves2Obtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.ConnorParachuteSaves2), 1);
		}
		if (connorWinWithInternalInfluenceObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.ConnorWinWithInternalInfluence), 1);
		}
		if (connorConcedeLeerThreat6Obtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.ConnorConcedeLeerThreat6), 1);
		}
		if (connorWinWoRetractObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.ConnorWinWoRetract), 1);
		}
		if (connorWinWoRevengeObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.ConnorWinWoRevenge), 1);
		}
		if (rolphWinSpeedboatObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.RolphWinSpeedboat), 1);
		}
		if (rolphWinWantToLiveObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.RolphWinWantToLive), 1);
		}
		if (rolphWinCaptureObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.RolphWinCapture), 1);
		}
		if (rolphWinReasonObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.RolphWinReason), 1);
		}
		if (rolphElimDolphObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.RolphElimDolph), 1);
		}
		if (jacksonExtraWorkObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.JacksonExtraWork), 1);
		}
		if (jacksonAllBluesObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.JacksonAllBlues), 1);
		}
		if (jacksonDoubleDemandsObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.JacksonDoubleDemands), 1);
		}
		if (jacksonNickOfTimeObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.JacksonNickOfTime), 1);
		}
		if (jacksonStockholmStrikeObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.JacksonStockholmStrike), 1);
		}
		if (jacksonStockholmStarObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.JacksonStockholmStar), 1);
		}
		if (gonzaloFastStopObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.GonzaloFastStop), 1);
		}
		if (gonzaloTacticsObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.GonzaloTactics), 1);
		}
		if (gonzaloWinAllLocationsObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.GonzaloWinAllLocations), 1);
		}
		if (gonzaloWinBorderObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.GonzaloWinBorder), 1);
		}
		if (gonzaloWinCityHostageObtained)
		{
			PlayerPrefs.SetInt(GetResourceForTrophy(AchievementSystem.Achievements.GonzaloWinCityHostage), 1);
		}
    }

	/// <summary>
	/// Maps an achievement to its PlayerPrefs key, which has the form "achievement", then the enum
	/// name, then "Obtained". Save, Restore and AchieveTrophy all go through this method, so they
	/// agree on the keys. Every current Achievements value has a case, and a value with no case
	/// returns string.Empty. Renaming a key here leaves earlier saves under the old key, where they
	/// are no longer read.
	/// </summary>
	public static string GetResourceForTrophy(Achievements trophy)
	{
		string resource = string.Empty;

		switch (trophy)
		{
		case AchievementSystem.Achievements.EliminateTurn3: { resource = "achievementEliminateTurn3Obtained"; break; }
		case AchievementSystem.Achievements.Rescue5Plus: { resource = "achievementRescue5PlusObtained"; break; }
		case AchievementSystem.Achievements.RescueWhileK: { resource = "achievementRescueWhileKObtained"; break; }
		case AchievementSystem.Achievements.ThreatReduce4Plus: { resource = "achievementThreatReduce4PlusObtained"; break; }
		case AchievementSystem.Achievements.ThreeConsecWins: { resource = "achievementThreeConsecWinsObtained"; break; }
		case AchievementSystem.Achievements.WinAfterEscapeDemand: { resource = "achievementWinAfterEscapeDemandObtained"; break; }
		case AchievementSystem.Achievements.WinBeforePivotal: { resource = "achievementWinBeforePivotalObtained"; break; }
		case AchievementSystem.Achievements.WinIn5Turns: { resource = "achievementWinIn5TurnsObtained"; break; }
		case AchievementSystem.Achievements.Wins10: { resource = "achievementWins10Obtained"; break; }
		case AchievementSystem.Achievements.Wins25: { resource = "achievementWins25Obtained"; break; }
		case AchievementSystem.Achievements.Wins50: { resource = "achievementWins50Obtained"; break; } 
		case AchievementSystem.Achievements.Wins100: { resource = "achievementWins100Obtained"; break; }
		case AchievementSystem.Achievements.Wins250: { resource = "achievementWins250Obtained"; break; }
		case AchievementSystem.Achievements.Wins500: { resource = "achievementWins500Obtained"; break; }
		case AchievementSystem.Achievements.Wins1000: { resource = "achievementWins1000Obtained"; break; } 
		case AchievementSystem.Achievements.ArkayneZeroDeaths: { resource = "achievementArkayneZeroDeathsObtained"; break; } 
		case AchievementSystem.Achievements.ArkayneNoDemands: { resource = "achievementArkayneNoDemandsObtained"; break; } 
		case AchievementSystem.Achievements.Arkayne5Dice: { resource = "achievementArkayne5DiceObtained"; break; } 
		case AchievementSystem.Achievements.ArkayneNoRevealDemands: { resource = "achievementArkayneNoRevealDemandsObtained"; break; } 
		case AchievementSystem.Achievements.ArkayneElim: { resource = "achievementArkayneElimObtained"; break; } 
		case AchievementSystem.Achievements.DonnaBothDemandsRevealed: { resource = "achievementDonnaBothDemandsRevealedObtained"; break; }
		case AchievementSystem.Achievements.DonnaDoubleSpecial: { resource = "achievementDonnaDoubleSpecialObtained"; break; }
		case AchievementSystem.Achievements.DonnaMoreHostages: { resource = "achievementDonnaMoreHostagesObtained"; break; }
		case AchievementSystem.Achievements.DonnaSpecialReroll: { resource = "achievementDonnaSpecialRerollObtained"; break; }
		case AchievementSystem.Achievements.DonnaThreatS: { resource = "achievementDonnaThreatSObtained"; break; }
		case AchievementSystem.Achievements.Quinn6Conv: { resource = "achievementQuinn6ConvObtained"; break; }
		case AchievementSystem.Achievements.QuinnElim: { resource = "achievementQuinnElimObtained"; break; }
		case AchievementSystem.Achievements.QuinnMedicalCare: { resource = "achievementQuinnMedicalCareObtained"; break; }
		case AchievementSystem.Achievements.QuinnThreat6: { resource = "achievementQuinnThreat6Obtained"; break; }
		case AchievementSystem.Achievements.ConnorConcedeLeerThreat6: { resource = "achievementConnorConcedeLeerThreat6Obtained"; break; }
		case AchievementSystem.Achievements.ConnorConcedeRetractFistTurn: { resource = "achievementConnorConcedeRetractFistTurnObtained"; break; }
		case AchievementSystem.Achievements.ConnorParachuteSaves2: { resource = "achievementConnorParachuteSaves2Obtained"; break; }
		case AchievementSystem.Achievements.ConnorWinWithInternalInfluence: { resource = "achievementConnorWinWithInternalInfluenceObtained"; break; }
		case AchievementSystem.Achievements.ConnorWinWoRetract: { resource = "achievementConnorWinWoRetractObtained"; break; }
		case AchievementSystem.Achievements.ConnorWinWoRevenge: { resource = "achievementConnorWinWoRevengeObtained"; break; }
		case AchievementSystem.Achievements.RolphWinSpeedboat: { resource = "achievementRolphWinSpeedboatObtained"; break; }  
		case AchievementSystem.Achievements.RolphWinWantToLive: { resource = "achievementRolphWinWantToLiveObtained"; break; }
		case AchievementSystem.Achievements.RolphWinCapture: { resource = "achievementRolphWinCaptureObtained"; break; }
		case AchievementSystem.Achievements.RolphWinReason: { resource = "achievementRolphWinReasonObtained"; break; }
		case AchievementSystem.Achievements.RolphElimDolph: { resource = "achievementRolphElimDolphObtained"; break; }
		case AchievementSystem.Achievements.JacksonExtraWork: { resource = "achievementJacksonExtraWorkObtained"; break; }
		case AchievementSystem.Achievements.JacksonAllBlues: { resource = "achievementJacksonAllBluesObtained"; break; }
		case AchievementSystem.Achievements.JacksonDoubleDemands: { resource = "achievementJacksonDoubleDemandsObtained"; break; }
		case AchievementSystem.Achievements.JacksonNickOfTime: { resource = "achievementJacksonNickOfTimeObtained"; break; }
		case AchievementSystem.Achievements.JacksonStockholmStrike: { resource = "achievementJacksonStockholmStrikeObtained"; break; }
		case AchievementSystem.Achievements.JacksonStockholmStar: { resource = "achievementJacksonStockholmStarObtained"; break; }
		case AchievementSystem.Achievements.GonzaloFastStop: { resource = "achievementGonzaloFastStopObtained"; break; }
		case AchievementSystem.Achievements.GonzaloTactics: { resource = "achievementGonzaloTacticsObtained"; break; }
		case AchievementSystem.Achievements.GonzaloWinAllLocations: { resource = "achievementGonzaloWinAllLocationsObtained"; break; }
		case AchievementSystem.Achievements.GonzaloWinBorder: { resource = "achievementGonzaloWinBorderObtained"; break; }
		case AchievementSystem.Achievements.GonzaloWinCityHostage: { resource = "achievementGonzaloWinCityHostageObtained"; break; }
        }

		return resource;
	}

	/// <summary>
	/// Returns the player-facing description of each achievement. Every current value has a case,
	/// and an uncovered value returns string.Empty.
	/// </summary>
	public static string GetTrophyDescription(Achievements trophy)
	{
		string desc = string.Empty;

		switch (trophy)
		{
		case AchievementSystem.Achievements.EliminateTurn3: { desc = "Eliminate the abductor by the end of turn 3."; break; }
		case AchievementSystem.Achievements.Rescue5Plus: { desc = "Save 5 or more hostages in one turn."; break; }
		case AchievementSystem.Achievements.RescueWhileK: { desc = "Save a hostage while threat is on K."; break; }
		case AchievementSystem.Achievements.ThreatReduce4Plus: { desc = "Decrease Threat by 4 or more in one turn."; break; }
		case AchievementSystem.Achievements.ThreeConsecWins: { desc = "Consecutive victories against Arkayne, Donna and Edward."; break; }
		case AchievementSystem.Achievements.WinAfterEscapeDemand: { desc = "Win a game after conceding an Escape Demand."; break; }
		case AchievementSystem.Achievements.WinBeforePivotal: { desc = "Win during the turn before the Pivotal Event."; break; }
		case AchievementSystem.Achievements.WinIn5Turns: { desc = "Win a game in 5 turns or less."; break; }
		case AchievementSystem.Achievements.Wins10: { desc = "Win 10 Negotiations"; break; }
		case AchievementSystem.Achievements.Wins25: { desc = "Win 25 Negotiations"; break; }
		case AchievementSystem.Achievements.Wins50: { desc = "Win 50 Negotiations"; break; } 
		case AchievementSystem.Achievements.Wins100: { desc = "Win 100 Negotiations"; break; }
		case AchievementSystem.Achievements.Wins250: { desc = "Win 250 Negotiations"; break; }
		case AchievementSystem.Achievements.Wins500: { desc = "Win 500 Negotiations"; break; }
		case AchievementSystem.Achievements.Wins1000: { desc = "Win 1000 Negotiations"; break; } 
		case AchievementSystem.Achievements.ArkayneZeroDeaths: { desc = "Beat Arkayne without losing a hostage."; break; } 
		case AchievementSystem.Achievements.ArkayneNoDemands: { desc = "Beat Arkayne without conceding any Demands (including Minor Demands)."; break; } 
		case AchievementSystem.Achievements.Arkayne5Dice: { desc = "Get 5 dice for at least one Threat Roll vs. Arkayne."; break; } 
		case AchievementSystem.Achievements.ArkayneNoRevealDemands: { desc = "Beat Arkayne without revealing more than 1 Demand."; break; } 
		case AchievementSystem.Achievements.ArkayneElim: { desc = "Eliminate Arkayne with 2+ Hostages left in the pool."; break; } 
		case AchievementSystem.Achievements.DonnaBothDemandsRevealed: { desc = "Reveal both demands in the first conversation vs. Donna."; break; }
		case AchievementSystem.Achievements.DonnaDoubleSpecial: { desc = "Trigger the good and bad special effect in the same roll vs. Donna."; break; }
		case AchievementSystem.Achievements.DonnaMoreHostages: { desc = "Beat Donna after she takes more hostages."; break; }
		case AchievementSystem.Achievements.DonnaSpecialReroll: { desc = "Trigger Donna's good special effect after using a Reroll."; break; }
		case AchievementSystem.Achievements.DonnaThreatS: { desc = "Beat Donna with the Threat level at S."; break; }
		case AchievementSystem.Achievements.Quinn6Conv: { desc = "Play 6 cards face down in a single turn vs. Edward."; break; }
		case AchievementSystem.Achievements.QuinnElim: { desc = "Eliminate Edward during the Final Conversation and win."; break; }
		case AchievementSystem.Achievements.QuinnMedicalCare: { desc = "Concede Medical Care for Edward's son."; break; }
		case AchievementSystem.Achievements.QuinnThreat6: { desc = "Beat Edward despite having the Threat level hit 6 during the game."; break; }
		case AchievementSystem.Achievements.ConnorConcedeLeerThreat6: { desc = "Concede the Leer Jet demand when the threat is 6 or higher."; break; }
		case AchievementSystem.Achievements.ConnorConcedeRetractFistTurn: { desc = "Concede the Retract Termination demand vs. Connor on the first turn."; break; }
		case AchievementSystem.Achievements.ConnorParachuteSaves2: { desc = "Save at least 2 hostages vs. Connor with the Golden Parachute demand."; break; }
		case AchievementSystem.Achievements.ConnorWinWithInternalInfluence: { desc = "Beat Connor without losing the internal influence cards."; break; }
		case AchievementSystem.Achievements.ConnorWinWoRetract: { desc = "Beat Connor without conceding Retract Termination."; break; }
		case AchievementSystem.Achievements.ConnorWinWoRevenge: { desc = "Beat Connor with an unrevealed Revenge demand."; break; }
		case AchievementSystem.Achievements.RolphWinSpeedboat: { desc = "Eliminate Rolph and Dolph using the speedboat."; break; }
		case AchievementSystem.Achievements.RolphWinWantToLive: { desc = "Beat Rolph and Dolph by conceding the We Just Want To Live demand."; break; }  
		case AchievementSystem.Achievements.RolphWinCapture: { desc = "Win by capturing both Rolph and Dolph."; break; }
		case AchievementSystem.Achievements.RolphWinReason: { desc = "Win after reasoning with Rolph at least once.";break; }
		case AchievementSystem.Achievements.RolphElimDolph: { desc = "Win by eliminating Dolph before eliminating or capturing Rolph."; break; }
		case AchievementSystem.Achievements.JacksonExtraWork: { desc = "Win a game against Lt. Jackson in which there were 3 or more hostages with Stockholm Syndrome."; break; }
		case AchievementSystem.Achievements.JacksonAllBlues: { desc = "Play all 4 1-cost conversation cards in the same turn."; break; }
		case AchievementSystem.Achievements.JacksonDoubleDemands: { desc = "Concede both of Lt. Jackson's Major Demands at least once."; break; }
		case AchievementSystem.Achievements.JacksonNickOfTime: { desc = "Win against Lt. Jackson after the Pivotal Event."; break; }
		case AchievementSystem.Achievements.JacksonStockholmStrike: { desc = "Move 2 hostages away from the Stockholm Syndrome counter in a turn."; break; }
		case AchievementSystem.Achievements.JacksonStockholmStar: { desc = "Win against Lt. Jackson at all 3 difficulty settings."; break; }
		case AchievementSystem.Achievements.GonzaloFastStop: { desc = "Stop Gonzalo's bus before turn 3."; break; }
		case AchievementSystem.Achievements.GonzaloTactics: { desc = "Use both special tactics cards against Gonzalo"; break; }
		case AchievementSystem.Achievements.GonzaloWinAllLocations: { desc = "Beat Gonzalo after revealing all 4 locations."; break; }
		case AchievementSystem.Achievements.GonzaloWinBorder: { desc = "Beat Gonzalo by Opening The Border."; break; }
		case AchievementSystem.Achievements.GonzaloWinCityHostage: { desc = "Beat Gonzalo after he takes a hostage in the City."; break; }
        }

		return desc;
	}

	/// <summary>
	/// Returns the display title of each achievement, with the same coverage and empty-string
	/// fallback as GetTrophyDescription.
	/// </summary>
	public static string GetTrophyName(Achievements trophy)
	{
		string name = string.Empty;

		switch (trophy)
		{
		case AchievementSystem.Achievements.EliminateTurn3: { name = "Not Hitting It Off"; break; }
		case AchievementSystem.Achievements.Rescue5Plus: { name = "Life Guard"; break; }
		case AchievementSystem.Achievements.RescueWhileK: { name = "Living On The Edge"; break; }
		case AchievementSystem.Achievements.ThreatReduce4Plus: { name = "Joe Cool"; break; }
		case AchievementSystem.Achievements.ThreeConsecWins: { name = "On A Roll"; break; }
		case AchievementSystem.Achievements.WinAfterEscapeDemand: { name = "Lured You Out"; break; }
		case AchievementSystem.Achievements.WinBeforePivotal: { name = "No Stress"; break; }
		case AchievementSystem.Achievements.WinIn5Turns: { name = "Speedy Gonzales"; break; }
		case AchievementSystem.Achievements.Wins10: { name = "10 Wins"; break; }
		case AchievementSystem.Achievements.Wins25: { name = "25 Wins"; break; }
		case AchievementSystem.Achievements.Wins50: { name = "50 Wins"; break; } 
		case AchievementSystem.Achievements.Wins100: { name = "100 Wins"; break; }
		case AchievementSystem.Achievements.Wins250: { name = "250 Wins"; break; }
		case AchievementSystem.Achievements.Wins500: { name = "500 Wins"; break; }
		case AchievementSystem.Achievements.Wins1000: { name = "1000 Wins"; break; } 
		case AchievementSystem.Achievements.ArkayneZeroDeaths: { name = "Head Lifeguard"; break; } 
		case AchievementSystem.Achievements.ArkayneNoDemands: { name = "No Compromises"; break; } 
		case AchievementSystem.Achievements.Arkayne5Dice: { name = "Gift Of Gab"; break; } 
		case AchievementSystem.Achievements.ArkayneNoRevealDemands: { name = "You Have No Say"; break; } 
		case AchievementSystem.Achievements.ArkayneElim: { name = "Enough Talking"; break; } 
		case AchievementSystem.Achievements.DonnaBothDemandsRevealed: { name = "Demand Double"; break; }
		case AchievementSystem.Achievements.DonnaDoubleSpecial: { name = "Embrace Chaos"; break; }
		case AchievementSystem.Achievements.DonnaMoreHostages: { name = "Class Dismissed"; break; }
		case AchievementSystem.Achievements.DonnaSpecialReroll: { name = "Lucky Recovery"; break; }
		case AchievementSystem.Achievements.DonnaThreatS: { name = "Fully Defused"; break; }
		case AchievementSystem.Achievements.Quinn6Conv: { name = "Keep Talking"; break; }
		case AchievementSystem.Achievements.QuinnElim: { name = "Hard Way Out"; break; } 
		case AchievementSystem.Achievements.QuinnMedicalCare: { name = "Everybody Wins"; break; }
		case AchievementSystem.Achievements.QuinnThreat6: { name = "Back From The Brink"; break; }
		case AchievementSystem.Achievements.ConnorConcedeLeerThreat6: { name = "Flight Flip Flop"; break; }
		case AchievementSystem.Achievements.ConnorConcedeRetractFistTurn: { name = "Quick Initiative"; break; }
		case AchievementSystem.Achievements.ConnorParachuteSaves2: { name = "Parachute"; break; }
		case AchievementSystem.Achievements.ConnorWinWithInternalInfluence: { name = "Inside Help"; break; }
		case AchievementSystem.Achievements.ConnorWinWoRetract: { name = "You're Fired"; break; }
		case AchievementSystem.Achievements.ConnorWinWoRevenge: { name = "No Vengeance"; break; }
		case AchievementSystem.Achievements.RolphElimDolph: { name = "Quick Shot"; break; }
		case AchievementSystem.Achievements.RolphWinCapture: { name = "Twin Captures"; break; }
		case AchievementSystem.Achievements.RolphWinReason: { name = "Reasonable Rolph"; break; }
		case AchievementSystem.Achievements.RolphWinSpeedboat: { name = "Two For One"; break; }
		case AchievementSystem.Achievements.RolphWinWantToLive: { name = "Staying Alive"; break; }
		case AchievementSystem.Achievements.JacksonExtraWork: { name = "Extra Work"; break; }
		case AchievementSystem.Achievements.JacksonAllBlues: { name = "All Blues"; break; }
		case AchievementSystem.Achievements.JacksonDoubleDemands: { name = "Double Demands"; break; }
		case AchievementSystem.Achievements.JacksonNickOfTime: { name = "Nick Of Time"; break; }
		case AchievementSystem.Achievements.JacksonStockholmStrike: { name = "Stockholm Strike"; break; }
		case AchievementSystem.Achievements.JacksonStockholmStar: { name = "Stockholm Star"; break; }
		case AchievementSystem.Achievements.GonzaloFastStop: { name = "Not So Fast"; break; }
		case AchievementSystem.Achievements.GonzaloTactics: { name = "Expert Tactician"; break; }
		case AchievementSystem.Achievements.GonzaloWinAllLocations: { name = "See The World"; break; }
		case AchievementSystem.Achievements.GonzaloWinBorder: { name = "Border Showdown"; break; }
		case AchievementSystem.Achievements.GonzaloWinCityHostage: { name = "All Aboard"; break; }
        }

		return name;
	}

	/// <summary>
	/// Only the listed achievements get Medium or Hard. Every other value, for example Wins10,
	/// Wins25, ThreeConsecWins or Arkayne5Dice, keeps the Easy default.
	/// </summary>
	public static AchivementDifficulty GetTrophyDifficulty(Achievements trophy)
	{
		// Easy is the fallback, so a new achievement with no case here is reported as Easy without
		// any error.
		AchivementDifficulty difficulty = AchivementDifficulty.Easy;

		switch (trophy)
        {
            case AchievementSystem.Achievements.WinIn5Turns: { difficulty = AchivementDifficulty.Medium; break; }
            case AchievementSystem.Achievements.WinBeforePivotal: { difficulty = AchivementDifficulty.Medium; break; }
            case AchievementSystem.Achievements.Wins50: { difficulty = AchivementDifficulty.Medium; break; } 
            case AchievementSystem.Achievements.Wins100: { difficulty = AchivementDifficulty.Medium; break; }
            case AchievementSystem.Achievements.Wins250: { difficulty = AchivementDifficulty.Medium; break; }
            case AchievementSystem.Achievements.Wins500: { difficulty = AchivementDifficulty.Hard; break; }
            case AchievementSystem.Achievements.Wins1000: { difficulty = AchivementDifficulty.Hard; break; } 
            case AchievementSystem.Achievements.ArkayneZeroDeaths: { difficulty = AchivementDifficulty.Hard; break; } 
            case AchievementSystem.Achievements.ArkayneNoDemands: { difficulty = AchivementDifficulty.Hard; break; } 
            case AchievementSystem.Achievements.ArkayneNoRevealDemands: { difficulty = AchivementDifficulty.Hard; break; } 
            case AchievementSystem.Achievements.DonnaThreatS: { difficulty = AchivementDifficulty.Medium; break; }
            case AchievementSystem.Achievements.DonnaMoreHostages: { difficulty = AchivementDifficulty.Medium; break; }
            case AchievementSystem.Achievements.QuinnMedicalCare: { difficulty = AchivementDifficulty.Medium; break; }
            case AchievementSystem.Achievements.QuinnElim: { difficulty = AchivementDifficulty.Medium; break; } 
            case AchievementSystem.Achievements.QuinnThreat6: { difficulty = AchivementDifficulty.Medium; break; }
            case AchievementSystem.Achievements.ConnorWinWithInternalInfluence: { difficulty = AchivementDifficulty.Medium; break; }
            case AchievementSystem.Achievements.ConnorWinWoRetract: { difficulty = AchivementDifficulty.Hard; break; }
            case AchievementSystem.Achievements.ConnorWinWoRevenge: { difficulty = AchivementDifficulty.Hard; break; }
            case AchievementSystem.Achievements.RolphWinSpeedboat: { difficulty = AchivementDifficulty.Medium; break; }  
            case AchievementSystem.Achievements.RolphWinWantToLive: { difficulty = AchivementDifficulty.Medium; break; }
            case AchievementSystem.Achievements.RolphWinCapture: { difficulty = AchivementDifficulty.Medium; break; }
            case AchievementSystem.Achievements.JacksonExtraWork: { difficulty = AchivementDifficulty.Hard; break; }
            case AchievementSystem.Achievements.JacksonNickOfTime: { difficulty = AchivementDifficulty.Medium; break; }
            case AchievementSystem.Achievements.JacksonStockholmStrike: { difficulty = AchivementDifficulty.Medium; break; }
            case AchievementSystem.Achievements.JacksonStockholmStar: { difficulty = AchivementDifficulty.Hard; break; }
            case AchievementSystem.Achievements.GonzaloWinAllLocations: { difficulty = AchivementDifficulty.Hard; break; }
            case AchievementSystem.Achievements.GonzaloWinBorder: { difficulty = AchivementDifficulty.Hard; break; }
            case AchievementSystem.Achievements.GonzaloWinCityHostage: { difficulty = AchivementDifficulty.Hard; break; }
        }

		return difficulty;
	}

	/// <summary>
	/// Runs the award sequence for one achievement: the notification shows, pauses and hides, then
	/// the trophy dialog opens. Only after the dialog closes is the key stored and every flag
	/// reloaded. If the coroutine stops before the dialog closes, nothing is stored and the
	/// achievement can be offered again.
	/// </summary>
	public IEnumerator AchieveTrophy(Achievements trophy) 
	{
		// play "you unlocked an achievement" animationf
		yield return StartCoroutine(achievementGainedNotify.GetComponent<TrophyAchievementNotify>().ShowDialog());
		// Each yield return StartCoroutine waits for the nested coroutine to finish, so the pause
		// starts only after ShowDialog completes and HideDialog starts only after the pause.
		yield return new WaitForSeconds(achieveNotifyPause);
		// The notification must be fully hidden before the trophy dialog opens; the two are never
		// shown together.
		yield return StartCoroutine(achievementGainedNotify.GetComponent<TrophyAchievementNotify>().HideDialog());

		// show trophy dialog
		trophyDialog.GetComponent<TrophyDisplayDialog>().ShowDialog(true, trophy);
		// Polls once per frame until the dialog object, or any of its parents, is inactive.
		// Closing the dialog is therefore what resumes this coroutine. If the dialog is already
		// inactive when this line is reached, the loop is skipped and the award is stored at once.
		while (trophyDialog.activeInHierarchy)
		{
			yield return null;
		}

		// save that we got this trophy
		PlayerPrefs.SetInt(GetResourceForTrophy(trophy), 1);
		// Reloads every flag rather than setting just this one, so memory matches storage after
		// the write above. Later guards in CheckForEndOfGameAchievements then see the new award.
		Restore();
	}

	/// <summary>
	/// Rebuilds every Obtained flag from PlayerPrefs, overwriting whatever is in memory. A flag set
	/// in code but not yet written is lost on the next Restore.
	/// </summary>
	public void Restore()
	{
		Debug.Log("Entering AchievementSystem.Restore()");

		// GetInt without a default returns 0 for a missing key, so an achievement never stored
		// reads as false and any nonzero stored value reads as true.
		threeConsecWinsObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.ThreeConsecWins)) != 0);
		rescueWhileKObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.RescueWhileK)) != 0);
		
		eliminateTurn3Obtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.EliminateTurn3)) != 0);
		winAfterEscapeDemandObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.WinAfterEscapeDemand)) != 0);
		
		rescue5PlusObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.Rescue5Plus)) != 0);
		threatReduce4PlusObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.ThreatReduce4Plus)) != 0);
		
		winIn5TurnsObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.WinIn5Turns)) != 0);
		
		winBeforePivotalObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.WinBeforePivotal)) != 0);
		
		wins10Obtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.Wins10)) != 0);
		wins25Obtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.Wins25)) != 0);
		wins50Obtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.Wins50)) != 0);
		wins100Obtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.Wins100)) != 0);
		wins250Obtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.Wins250)) != 0);
		wins500Obtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.Wins500)) != 0);
		wins1000Obtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.Wins1000)) != 0);
		
		arkayneZeroDeathsObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.ArkayneZeroDeaths)) != 0);
		arkayneNoDemandsObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.ArkayneNoDemands)) != 0);
		arkayne5DiceObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.Arkayne5Dice)) != 0);
		arkayneNoRevealDemandsObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.ArkayneNoRevealDemands)) != 0);
		arkayneElimObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.ArkayneElim)) != 0);
		
		donnaThreatSObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.DonnaThreatS)) != 0);
		donnaMoreHostagesObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.DonnaMoreHostages)) != 0);
		donnaBothDemandsRevealedObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.DonnaBothDemandsRevealed)) != 0);
		donnaDoubleSpecialObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.DonnaDoubleSpecial)) != 0);
		donnaSpecialRerollObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.DonnaSpecialReroll)) != 0);
		
		quinnMedicalCareObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.QuinnMedicalCare)) != 0);
		quinnElimObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.QuinnElim)) != 0);
		quinn6ConvObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.Quinn6Conv)) != 0);
		quinnThreat6Obtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.QuinnThreat6)) != 0);
		
		connorConcedeRetractFistTurnObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.ConnorConcedeRetractFistTurn)) != 0);
		connorParachuteSaves2Obtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.ConnorParachuteSaves2)) != 0);
		connorWinWithInternalInfluenceObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.ConnorWinWithInternalInfluence)) != 0);
		connorConcedeLeerThreat6Obtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.ConnorConcedeLeerThreat6)) != 0);
		connorWinWoRetractObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.ConnorWinWoRetract)) != 0);
		connorWinWoRevengeObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.ConnorWinWoRevenge)) != 0);
		
		rolphWinSpeedboatObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.RolphWinSpeedboat)) != 0);
		rolphWinWantToLiveObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.RolphWinWantToLive)) != 0);
		rolphWinCaptureObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.RolphWinCapture)) != 0);
		rolphWinReasonObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.RolphWinReason)) != 0);
		rolphElimDolphObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.RolphElimDolph)) != 0);
		
		jacksonExtraWorkObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.JacksonExtraWork)) != 0);
		jacksonAllBluesObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.JacksonAllBlues)) != 0);
		jacksonDoubleDemandsObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.JacksonDoubleDemands)) != 0);
		jacksonNickOfTimeObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.JacksonNickOfTime)) != 0);
		jacksonStockholmStrikeObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.JacksonStockholmStrike)) != 0);
		jacksonStockholmStarObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.JacksonStockholmStar)) != 0);
		
		gonzaloWinAllLocationsObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.GonzaloWinAllLocations)) != 0);
		gonzaloWinBorderObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.GonzaloWinBorder)) != 0);
		gonzaloWinCityHostageObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.GonzaloWinCityHostage)) != 0);
		gonzaloTacticsObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.GonzaloTactics)) != 0);
		gonzaloFastStopObtained = (PlayerPrefs.GetInt(GetResourceForTrophy(AchievementSystem.Achievements.GonzaloFastStop)) != 0);
	}

	// Use this for initialization
	void Start () {
		// Loads the saved flags when the component starts, so the guards in
		// CheckForEndOfGameAchievements see awards from earlier sessions.
		Restore();
	}
	
	// Update is called once per frame
	void Update () {

	}

	// public vars and enumerations
	public enum Achievements
	{
		/// <summary>
		/// Identifies each achievement. The implicit values count up from 0 in declaration order,
		/// but this file stores achievements by the string keys from GetResourceForTrophy, so
		/// reordering these members does not move saved data. A new member also needs a field, a
		/// case in each lookup, and a line in Save and Restore.
		/// </summary>
		ThreeConsecWins,
		RescueWhileK,
		
		EliminateTurn3,
		WinAfterEscapeDemand,
		
		Rescue5Plus,
		ThreatReduce4Plus,
		
		WinIn5Turns,
		
		WinBeforePivotal,
		
		Wins10,
		Wins25,
		Wins50,
		Wins100,
		Wins250,
		Wins500,
		Wins1000,
		
		ArkayneZeroDeaths,
		ArkayneNoDemands,
		Arkayne5Dice,
		ArkayneNoRevealDemands,
		ArkayneElim,
		
		DonnaThreatS,
		DonnaMoreHostages,
		DonnaBothDemandsRevealed,
		DonnaDoubleSpecial,
		DonnaSpecialReroll,
		
		QuinnMedicalCare,
		QuinnElim,
		Quinn6Conv,
		QuinnThreat6,
		
		ConnorConcedeRetractFistTurn,
		ConnorParachuteSaves2,
		ConnorWinWithInternalInfluence,
		ConnorConcedeLeerThreat6,
		ConnorWinWoRetract,
		ConnorWinWoRevenge,
		
		RolphWinSpeedboat,
		RolphWinWantToLive,
		RolphWinCapture,
		RolphWinReason,
		RolphElimDolph,
		
		JacksonExtraWork,
		JacksonAllBlues,
		JacksonDoubleDemands,
		JacksonNickOfTime,
		JacksonStockholmStrike,
		JacksonStockholmStar,
		
		GonzaloWinAllLocations,
		GonzaloWinBorder,
		GonzaloWinCityHostage,
		GonzaloTactics,
		GonzaloFastStop,
	};
	
	/// <summary>
	/// Hard is explicitly 0, which makes Medium 1 and Easy 2. A numeric sort therefore lists the
	/// hardest achievements first, and GetTrophyDifficulty returns Easy when no case matches.
	/// </summary>
	public enum AchivementDifficulty
	{
		Hard = 0,
		Medium,
		Easy
	};
};
