using System;
using UnityEngine;
using V = GameSettings.VillainIds;
using TE = TerrorCard.TerrorCardEffects;
using PE = PivotalEventCard.PivotalEventEffects;

// The card data of every deck, one line a card, and the methods that put it under the card
// dictionaries: each card is a child "Card<id>" with its data component and a blank face
// texture named after the card.
//
// Expansions (Card.expansion): 0 base game, 1 Connor, 2 Rolph and Dolph, 3 Lt. Jackson,
// 4 Gonzalo. A card with a villain comes with that villain's expansion (Arkayne, Donna and Quinn:
// base game); with "all" set it is used in every game with its expansion, otherwise only in that
// villain's game. Only effects bring conversation cards "Speedboat" and "Dolph sniper" and escape
// demands 7 and 8 into play; the master decks leave them out.
//
// How many cards each master deck must hold (the scene gives it a slot per card of its
// dictionary, so at least these):
//   MasterConversationDeck      33  (31 dealt at most, plus "Speedboat" and "Dolph sniper" that
//                                    effects add to it)     -> conversation dictionary
//     purchase subdecks by cost: 0:6  1:4  2:4  3:4  4:6  5:3  6:1  7:1  8:1, Discard Three:1
//     (card 30, "Field Tactics - Detour", costs 0 but lies in the Discard Three subdeck)
//   MasterTerrorDeck            40  (every terror card but Stockholm Syndrome and He's On The
//                                    Move)                  -> terror dictionary
//   MasterStockholmSyndromeDeck  4  (terror cards 35-38)    -> terror dictionary
//   MasterHesOnTheMoveDeck       2  (terror cards 43-44)    -> terror dictionary
//   MasterPivotalEventDeck       8  (1-6 base, 7 with expansion 3, 8 with expansion 4)
//                                                           -> pivotal event dictionary
//   MasterVillainDeck            2  (Rolph's game holds ROLPH and DOLPH PEDERSEN; Rolph has to
//                                    end on top of the villain deck) -> villain dictionary
//   MasterSecondInCommandDeck    1  (villain card 1)        -> villain dictionary
//   MasterMajorDemandDeck        3  (a villain's major demands)    -> major demand dictionary
//   MasterEscapeDemandDeck       7  (6 dealt at most, plus "Speedboat with explosives")
//                                                           -> escape demand dictionary
//   MasterLocationDeck           4  (location cards 1-4)    -> location dictionary
// Terror demands are terror cards (terror dictionary or the terror demand dictionary); decision
// cards appear only in the card selection panel.
public static class CardData {

    // --- Conversation: id, name, cost, villain, all, flags, two+ / one / no successes. Effects:
    // "A n + B n" all apply, "A n / B n" the player picks one.
    public record Conv(int Id, string Name, int Cost, V Villain, bool All, string Flags, string Two, string One, string None);

    public static readonly Conv[] Conversation = {
        new Conv(1, "Small talk", 0, V.Arkayne, true, "", "ConvUp 2", "ConvUp 1", ""),
        new Conv(2, "Small talk", 0, V.Arkayne, true, "", "ConvUp 2", "ConvUp 1", ""),
        new Conv(3, "What are your demands?", 0, V.Arkayne, true, "", "RevealDemand + ConvUp 1", "RevealDemand", "ConvDown 1"),
        new Conv(4, "What are your demands?", 0, V.Arkayne, true, "", "RevealDemand + ConvUp 1", "RevealDemand", "ConvDown 1"),
        new Conv(5, "Keep cool", 0, V.Arkayne, true, "", "ThreatDown 1 + ConvUp 1", "ThreatDown 1", "ConvDown 1"),
        new Conv(6, "Keep cool", 0, V.Arkayne, true, "", "ThreatDown 1 + ConvUp 1", "ThreatDown 1", "ConvDown 1"),
        new Conv(7, "What I meant was...", 1, V.Arkayne, true, "Reroll", "", "", ""),
        new Conv(8, "What I meant was...", 1, V.Arkayne, true, "Reroll", "", "", ""),
        new Conv(9, "You need to trust me", 2, V.Arkayne, true, "", "ImproveNextRoll + ConvUp 1", "ImproveNextRoll", "ConvDown 1"),
        new Conv(10, "You need to trust me", 2, V.Arkayne, true, "", "ImproveNextRoll + ConvUp 1", "ImproveNextRoll", "ConvDown 1"),
        new Conv(11, "Minor extraction", 3, V.Arkayne, true, "", "HostageEscape 2", "HostageEscape 1", "HostageKill 1 + EndConv"),
        new Conv(12, "Minor extraction", 3, V.Arkayne, true, "", "HostageEscape 2", "HostageEscape 1", "HostageKill 1 + EndConv"),
        new Conv(13, "Let me think", 2, V.Arkayne, true, "", "AddDiceToNext 1 + ConvUp 1", "AddDiceToNext 1", "RemoveDiceFromNext 1"),
        new Conv(14, "Read the situation", 2, V.Arkayne, true, "", "RevealDemand / ConvUp 3", "ConvUp 1", "ConvDown 1"),
        new Conv(15, "Let me help you", 4, V.Arkayne, true, "", "HostageEscape 1 / ConvUp 3", "ThreatDown 1 / ConvUp 1", "ThreatUp 1"),
        new Conv(16, "Build rapport", 4, V.Arkayne, true, "", "ImproveAllNext + ConvUp 1", "ImproveNextRoll", "RemoveDiceFromNext 1"),
        new Conv(17, "I'm coming in to talk", 5, V.Arkayne, true, "", "AddDiceToAllNext 1 + ThreatDown 1", "AddDiceToNext 1", "ThreatUp 1 + EndConv"),
        new Conv(18, "Major extraction", 6, V.Arkayne, true, "", "HostageEscape 3", "HostageEscape 2", "HostageKill 1 + EndConv"),
        new Conv(19, "Sniper, take the shot!", 7, V.Arkayne, true, "", "AbductorEliminated", "ThreatUp 2", "HostageKill 2 + EndConv"),
        new Conv(20, "Storm the building", 8, V.Arkayne, true, "", "AbductorEliminated", "HostageKill 1 + AbductorEliminated", "HostageKill 2 + EndConv"),
        new Conv(21, "Inside man", 4, V.Connor, false, "InternalInfluence", "HostageEscape 2", "HostageEscape 1", "RemoveInternalInfluence"),
        new Conv(22, "Inside man", 4, V.Connor, false, "InternalInfluence", "HostageEscape 2", "HostageEscape 1", "RemoveInternalInfluence"),
        new Conv(23, "Final offer", 5, V.Connor, true, "", "DeleteCard + HostageEscape 2", "DeleteCard + HostageEscape 1", "DeleteCard + EndConv"),
        new Conv(24, "Let's make a deal", 3, V.Connor, true, "", "DemandConcedeBonus 2", "DemandConcedeBonus 1", "ConvDown 1"),
        new Conv(25, "Stall for time", 3, V.Rolph, true, "", "AddRedCards 2", "AddRedCards 1", "ConvDown 1"),
        new Conv(26, "Smooth it over", 4, V.Rolph, true, "", "SkipRedCard + ThreatDown 1", "SkipRedCard", "ThreatUp 1"),
        new Conv(27, "Speedboat", 0, V.Rolph, false, "", "AbductorEliminated", "HostageEscape 1", "AbductorEscapes"),
        new Conv(28, "You don't want to do this", 1, V.Jackson, true, "CancelKills", "", "", ""),
        new Conv(29, "You don't want to do this", 1, V.Jackson, true, "CancelKills", "", "", ""),
        new Conv(30, "Field Tactics - Detour", 0, V.Gonzalo, false, "", "DiscardLocation + ConvUp 1", "DiscardLocation", "ConvDown 1"),
        new Conv(31, "Field Tactics - Roadblock", 4, V.Gonzalo, false, "Roadblock", "", "", ""),
        new Conv(32, "Pull over now", 5, V.Gonzalo, false, "", "StopBus + ThreatDown 1", "StopBus", "ThreatUp 1"),
        new Conv(33, "Dolph sniper", 0, V.Dolph, false, "", "AbductorEliminated", "ThreatUp 1", "HostageKill 1"),
    };

    // --- Terror: id, name, effect, num, unrevealed demand penalty, concedable demand, cost,
    // villain, all.
    public record Terror(int Id, string Name, TE Effect, int Num, bool Penalty, bool Concedable, int Cost, V Villain, bool All);

    public static readonly Terror[] Terrors = {
        new Terror(1, "Losing Patience", TE.ThreatUp, 1, true, false, 0, V.Arkayne, true),
        new Terror(2, "Getting Agitated", TE.ThreatUp, 1, true, false, 0, V.Arkayne, true),
        new Terror(3, "Shots Fired", TE.ThreatUp, 2, false, false, 0, V.Arkayne, true),
        new Terror(4, "Demands Ignored", TE.ThreatUp, 1, true, false, 0, V.Arkayne, true),
        new Terror(5, "An Example Is Made", TE.HostageKill, 1, false, false, 0, V.Arkayne, true),
        new Terror(6, "Cold Blooded", TE.HostageKill, 1, false, false, 0, V.Arkayne, true),
        new Terror(7, "Hostage Escape Attempt", TE.HostageEscapeAttempt, 0, false, false, 0, V.Arkayne, true),
        new Terror(8, "Show Of Goodwill", TE.HostageEscape, 1, false, false, 0, V.Arkayne, true),
        new Terror(9, "A Tense Moment", TE.PossibleHostageKill, 0, false, false, 0, V.Arkayne, true),
        new Terror(10, "Finger On The Trigger", TE.PossibleHostageKill, 0, false, false, 0, V.Arkayne, true),
        new Terror(11, "Your Time Is Running Out", TE.DiscardHalfTerrorDeck, 0, false, false, 0, V.Arkayne, true),
        new Terror(12, "More Hostages", TE.MoreHostages, 0, false, false, 0, V.Arkayne, true),
        new Terror(13, "Things Escalate", TE.NextTerrorCard, 0, false, false, 0, V.Arkayne, true),
        new Terror(14, "Back To Square One", TE.ThreatToOrig, 0, false, false, 0, V.Arkayne, true),
        new Terror(15, "I'll Make You Wealthy", TE.PossibleCardDraw, 0, false, false, 0, V.Arkayne, true),
        new Terror(16, "Don't Even Think About It", TE.DumpAvailCard, 0, false, false, 0, V.Arkayne, true),
        new Terror(17, "Screw That", TE.DumpConvCard, 0, false, false, 0, V.Arkayne, true),
        new Terror(18, "Desperate Dash", TE.HostageEscapeAttempt, 0, false, false, 0, V.Arkayne, true),
        new Terror(19, "Media Coverage", TE.MediaCoverage, 0, false, true, 0, V.Arkayne, true),
        new Terror(20, "Water", TE.Water, 0, false, true, 0, V.Arkayne, true),
        new Terror(21, "Food", TE.Food, 0, false, false, 0, V.Arkayne, true),
        new Terror(22, "Internal Leak", TE.RemoveInternalInfluenceCard, 0, false, false, 0, V.Connor, false),
        new Terror(23, "Cooler Heads", TE.ThreatToOrig, 0, false, false, 0, V.Connor, false),
        new Terror(24, "Stock Crash", TE.ThreatUp, 1, true, false, 0, V.Connor, true),
        new Terror(25, "Security Sweep", TE.HostageKill, 1, false, false, 0, V.Connor, true),
        new Terror(26, "Board Meeting", TE.NextTerrorCard, 0, false, false, 0, V.Connor, true),
        new Terror(27, "New Suit", TE.NewSuit, 0, false, true, 0, V.Connor, false),
        new Terror(28, "Company Documents", TE.PublicizeDocuments, 0, false, true, 0, V.Connor, false),
        new Terror(29, "Dolph Is Angry", TE.DolphAngry, 0, false, false, 0, V.Rolph, false),
        new Terror(30, "Bulletproof Vests", TE.BulletproofVests, 0, false, true, 0, V.Rolph, false),
        new Terror(31, "Name The Informant", TE.NameInformant, 0, false, true, 0, V.Rolph, false),
        new Terror(32, "Smuggler's Panic", TE.PossibleHostageKill, 0, false, false, 0, V.Rolph, true),
        new Terror(33, "Crossfire", TE.HostageKill, 1, false, false, 0, V.Rolph, true),
        new Terror(34, "Harbor Patrol", TE.ThreatUp, 1, true, false, 0, V.Rolph, true),
        new Terror(35, "Stockholm Syndrome", TE.StockholmSyndrome, 0, false, false, 0, V.Jackson, false),
        new Terror(36, "Stockholm Syndrome", TE.StockholmSyndrome, 0, false, false, 0, V.Jackson, false),
        new Terror(37, "Stockholm Syndrome", TE.StockholmSyndrome, 0, false, false, 0, V.Jackson, false),
        new Terror(38, "Stockholm Syndrome", TE.StockholmSyndrome, 0, false, false, 0, V.Jackson, false),
        new Terror(39, "Hostages On My Side", TE.HostagesOnMySide, 0, false, false, 0, V.Jackson, false),
        new Terror(40, "Show Of Faith", TE.ShowOfFaith, 1, false, false, 0, V.Jackson, true),
        new Terror(41, "Deja Vu", TE.DejaVu, 0, false, false, 0, V.Jackson, true),
        new Terror(42, "I need to refuel", TE.Refuel, 0, false, true, 0, V.Gonzalo, false),
        new Terror(43, "He's On The Move", TE.HesOnTheMove, 0, false, false, 0, V.Gonzalo, false),
        new Terror(44, "He's On The Move", TE.HesOnTheMove, 0, false, false, 0, V.Gonzalo, false),
        new Terror(45, "Police Pursuit", TE.ThreatUp, 1, true, false, 0, V.Gonzalo, true),
        new Terror(46, "Wrong Turn", TE.PossibleHostageKill, 0, false, false, 0, V.Gonzalo, true),
    };

    // The terror cards that become demands when drawn.
    public static readonly int[] TerrorDemandIds = { 19, 20, 21, 27, 28, 30, 31, 42 };

    // --- Pivotal events: id, name, effect, expansion.
    public record Pivotal(int Id, string Name, PE Effect, int Expansion);

    public static readonly Pivotal[] PivotalEvents = {
        new Pivotal(1, "I See You", PE.ISeeYou, 0),
        new Pivotal(2, "I'm Not Buying It", PE.NotBuyingIt, 0),
        new Pivotal(3, "Human Shield", PE.HumanShield, 0),
        new Pivotal(4, "Change Of Plans", PE.ChangePlans, 0),
        new Pivotal(5, "Last Chance", PE.LastChance, 0),
        new Pivotal(6, "Get To The Point", PE.GetToPoint, 0),
        new Pivotal(7, "Little Tricks", PE.LittleTricks, 3),
        new Pivotal(8, "Get Out Of Here", PE.GetOutOfHere, 4),
    };

    // --- Villains: id, name, villain, starting threat, hostages, major demands, escape demands.
    public record Villain(int Id, string Name, V VillainId, int Threat, int Hostages, int Majors, int Escapes);

    public static readonly Villain[] Villains = {
        new Villain(1, "2ND IN COMMAND", V.SecondInCommand, 0, 0, 0, 0),
        new Villain(2, "ARKAYNE MASUA", V.Arkayne, 4, 7, 1, 1),
        new Villain(3, "DONNA SCARBOROUGH", V.Donna, 3, 6, 1, 1),
        new Villain(4, "EDWARD QUINN", V.Quinn, 3, 6, 1, 1),
        new Villain(5, "CONNOR OGDEN", V.Connor, 5, 8, 1, 1),
        new Villain(6, "ROLPH PEDERSEN", V.Rolph, 4, 9, 2, 1),
        new Villain(7, "DOLPH PEDERSEN", V.Dolph, 5, 0, 0, 0),
        new Villain(8, "LT. JACKSON", V.Jackson, 3, 6, 2, 1),
        new Villain(9, "GONZALO", V.Gonzalo, 4, 7, 2, 1),
    };

    // --- Major demands: id, name, cost, concedable, villain. Connor's game always starts with 9
    // revealed and then deals one more; card 18 turns into escape demand 8 when revealed.
    public record Major(int Id, string Name, int Cost, bool Concedable, V Villain);

    public static readonly Major[] MajorDemands = {
        new Major(1, "Release Fugitives", 4, true, V.Arkayne),
        new Major(2, "Wire Ten Million", 4, true, V.Arkayne),
        new Major(3, "Supply Of Weapons", 4, true, V.Arkayne),
        new Major(4, "Medical Care", 12, true, V.Quinn),
        new Major(5, "Fire The Leadership", 4, true, V.Donna),
        new Major(6, "Tenure", 4, true, V.Donna),
        new Major(7, "Wire Five Million", 4, true, V.Quinn),
        new Major(8, "Golden Parachute", 3, true, V.Connor),
        new Major(9, "Retract Termination", 5, true, V.Connor),
        new Major(10, "Revenge!", 0, false, V.Connor),
        new Major(11, "Return The Drugs", 2, true, V.Rolph),
        new Major(12, "Extended Silence", 0, true, V.Rolph),
        new Major(13, "We Just Want To Live", 10, true, V.Rolph),
        new Major(14, "Evidence Against The Real Killer", 3, true, V.Jackson),
        new Major(15, "Evidence To Absolve Me", 0, true, V.Jackson),
        new Major(16, "Get Rid Of The Choppers", 2, true, V.Gonzalo),
        new Major(17, "I Need A Faster Bus", 4, true, V.Gonzalo),
        new Major(18, "Open The Border", 0, false, V.Gonzalo),
    };

    // --- Escape demands: id, name, cost, concedable, expansion.
    public record Escape(int Id, string Name, int Cost, bool Concedable, int Expansion);

    public static readonly Escape[] EscapeDemands = {
        new Escape(1, "Armored Truck", 4, true, 0),
        new Escape(2, "Bus", 4, true, 0),
        new Escape(3, "Helicopter", 4, true, 0),
        new Escape(4, "Secret Passage", 0, false, 0),
        new Escape(5, "Jet", 4, true, 1),
        new Escape(6, "Speedboat", 4, true, 2),
        new Escape(7, "Speedboat with explosives", 4, true, 2),
        new Escape(8, "Open The Border", 0, true, 4),
    };

    // --- Decide cards (pairs: bulletproof vests, speedboat, Dolph is angry) and bus locations.
    public static readonly string[] Decisions = {
        "Remove The Sniper", "Pay For The Vests", "Rig The Speedboat", "Give Chase", "Call In The Sniper", "Stand Down",
    };

    public static readonly string[] Locations = { "City", "Cliffs", "Desert", "Forest" };

    public static void CreateConversationCards(GameObject dictionary) {
        foreach (Conv c in Conversation) {
            ConversationCard card = Add<ConversationCard>(dictionary, c.Id, c.Name, ExpansionOf(c.Villain));
            card.cost = c.Cost;
            card.villain = c.Villain;
            card.useForAllVillains = c.All;
            card.reroll = c.Flags == "Reroll";
            card.roadblock = c.Flags == "Roadblock";
            card.internalInfluence = c.Flags == "InternalInfluence";
            card.cancelAllHostageKills = c.Flags == "CancelKills";
            card.twoSuccessEffects = Effects(c.Two);
            card.oneSuccessEffects = Effects(c.One);
            card.noSuccessEffects = Effects(c.None);
        }
    }

    public static void CreateTerrorCards(GameObject dictionary) {
        foreach (Terror t in Terrors) {
            AddTerror(dictionary, t);
        }
    }

    /// <summary>
    /// The terror cards that become demands, for a terror demand dictionary.
    /// </summary>
    public static void CreateTerrorDemandCards(GameObject dictionary) {
        foreach (Terror t in Terrors) {
            if (Array.IndexOf(TerrorDemandIds, t.Id) >= 0) {
                AddTerror(dictionary, t);
            }
        }
    }

    public static void CreatePivotalEventCards(GameObject dictionary) {
        foreach (Pivotal p in PivotalEvents) {
            Add<PivotalEventCard>(dictionary, p.Id, p.Name, p.Expansion).effect = p.Effect;
        }
    }

    public static void CreateVillainCards(GameObject dictionary) {
        foreach (Villain v in Villains) {
            VillainCard card = Add<VillainCard>(dictionary, v.Id, v.Name, ExpansionOf(v.VillainId));
            card.villainId = v.VillainId;
            card.startingThreat = v.Threat;
            card.numHostages = v.Hostages;
            card.numMajorDemands = v.Majors;
            card.numEscapeDemands = v.Escapes;
            card.back = SceneParts.Tex(v.Name + " back");
        }
    }

    public static void CreateMajorDemandCards(GameObject dictionary) {
        foreach (Major m in MajorDemands) {
            MajorDemandCard card = Add<MajorDemandCard>(dictionary, m.Id, m.Name, ExpansionOf(m.Villain));
            card.cost = m.Cost;
            card.concedable = m.Concedable;
            card.villain = m.Villain;
            card.back = SceneParts.Tex(m.Villain + " major demand back");
        }
    }

    public static void CreateEscapeDemandCards(GameObject dictionary) {
        foreach (Escape e in EscapeDemands) {
            EscapeDemandCard card = Add<EscapeDemandCard>(dictionary, e.Id, e.Name, e.Expansion);
            card.cost = e.Cost;
            card.concedable = e.Concedable;
        }
    }

    public static void CreateDecisionCards(GameObject dictionary) {
        for (int i = 0; i < Decisions.Length; i++) {
            Add<Card>(dictionary, i + 1, Decisions[i], 0);
        }
    }

    public static void CreateLocationCards(GameObject dictionary) {
        for (int i = 0; i < Locations.Length; i++) {
            Add<Card>(dictionary, i + 1, Locations[i], 4);
        }
    }

    private static void AddTerror(GameObject dictionary, Terror t) {
        TerrorCard card = Add<TerrorCard>(dictionary, t.Id, t.Name, ExpansionOf(t.Villain));
        card.effect = t.Effect;
        card.num = t.Num;
        card.unrevealedDemandPenalty = t.Penalty;
        card.concedableDemand = t.Concedable;
        card.cost = t.Cost;
        card.villain = t.Villain;
        card.useForAllVillains = t.All;
    }

    /// <summary>
    /// Makes the child "Card" + id with its data component and face; gives the dictionary a blank
    /// back when it has none yet.
    /// </summary>
    private static T Add<T>(GameObject dictionary, int id, string name, int expansion) where T : Card {
        CardDictionary cards = dictionary.GetComponent<CardDictionary>();
        if (cards != null && cards.back == null) {
            cards.back = SceneParts.Tex(dictionary.name + " back");
        }
        GameObject child = new GameObject("Card" + id);
        child.transform.SetParent(dictionary.transform);
        T card = child.AddComponent<T>();
        card.cardName = name;
        card.face = SceneParts.Tex(name);
        card.expansion = expansion;
        return card;
    }

    private static int ExpansionOf(V villain) {
        switch (villain) {
            case V.Connor: return 1;
            case V.Rolph: case V.Dolph: return 2;
            case V.Jackson: return 3;
            case V.Gonzalo: return 4;
            default: return 0;
        }
    }

    /// <summary>
    /// Reads a result row such as "HostageKill 1 + EndConv" (all apply) or "HostageEscape 1 /
    /// ConvUp 3" (one is picked); an empty row has no effect.
    /// </summary>
    private static ConversationCardEffects Effects(string row) {
        ConversationCardEffects effects = new ConversationCardEffects();
        effects.choice = row.Contains("/");
        foreach (string part in row.Split(new[] { '+', '/' }, StringSplitOptions.RemoveEmptyEntries)) {
            string[] words = part.Trim().Split(' ');
            ConversationCardEffect.ConversationEffects kind = (ConversationCardEffect.ConversationEffects)
                Enum.Parse(typeof(ConversationCardEffect.ConversationEffects), words[0]);
            effects.AddEffect(new ConversationCardEffect(kind, words.Length > 1 ? int.Parse(words[1]) : 0));
        }
        return effects;
    }
}
