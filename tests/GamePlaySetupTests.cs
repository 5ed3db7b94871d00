using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The setup of a new game in the GamePlay scene, played through the console commands.</summary>
public class GamePlaySetupTests {
    [Fact]
    public void NewGameIsDealtAndWaitsForTheFirstCard() {
        using (GameHarness h = new GameHarness()) {
            // Choosing a villain on the splash loads GamePlay; the first time, the privacy policy.
            string look = h.Run("click StartButton", "click PlayArkayneButton", "look");
            Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
            Assert.Contains("PrivacyPolicyDialogText: Privacy policy", look);
            look = h.Run("click PrivacyPolicyDialogOkButton", "look");
            Assert.Contains("VillainIntroductionText: Arkayne is angry.", look);
            Assert.False(GameHarness.CanPress(look, "EndConversationButton"));
            look = h.Run("click VillainIntroductionDialogOkButton", "look");
            Assert.True(GameHarness.CanPress(look, "VillainSpecialRulesDialogOkButton"));
            // Arkayne without expansions offers the tutorial; declined, the decks are dealt and the
            // conversation's stats slide in; a tap on the screen goes on.
            look = h.Run("click VillainSpecialRulesDialogOkButton", "look");
            Assert.True(GameHarness.CanPress(look, "NoTutorialButton"));
            look = h.Run("click NoTutorialButton", "look");
            Assert.Contains("ConversationStatsTitle: Conversation 1 / Conversation Phase", look);
            look = h.Run("tap", "look");

            // The villain card's starting values, its demands face down, ten terror cards on the
            // pivotal event, the zero-cost cards in hand and the rest on the market.
            CardData.Villain arkayne = CardData.Villains.First(v => v.VillainId == GameSettings.VillainIds.Arkayne);
            Assert.Contains("ThreatCounter: " + arkayne.Threat, look);
            Assert.Contains("HeldHostagesCounter: " + arkayne.Hostages, look);
            Assert.Contains("ConversationCounter: 0", look);
            GameControl gc = GameHarness.Get<GameControl>("GameControl");
            Assert.Equal(arkayne.Majors, gc.majorDemandDeck.GetComponent<Deck>().FaceDownCount());
            Assert.Equal(arkayne.Escapes, gc.escapeDemandDeck.GetComponent<Deck>().FaceDownCount());
            Assert.Equal(11, gc.terrorDeck.GetComponent<Deck>().cardCount);
            Assert.Equal(2, gc.villainDeck.GetComponent<Deck>().cardCount);
            Assert.Equal(6, gc.playerHandGO.GetComponent<Deck>().cardCount);
            Assert.Equal(0, gc.masterConversationDeck.GetComponent<Deck>().cardCount);
            Assert.True(SaveRestoreGame.SaveExists());

            // The game waits for the first card: a tap on a hand card shows the hand.
            Assert.True(GameHarness.CanPress(look, "EndConversationButton"));
            look = h.Run("tap PlayerHandCard1", "look");
            Assert.Contains("SelectionCard1Name: Small talk", look);
            Assert.Equal(1, PlayerPrefs.GetInt("showedPrivacyPolicy"));
        }
    }
}
