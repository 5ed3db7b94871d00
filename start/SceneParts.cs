using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The small object makers both scene builders use, and the parts the two scenes share: the
/// negotiator stats and the settings controls.
/// </summary>
public static class SceneParts {
    /// <summary>The scene's button click sound, played by every button that Btn makes.</summary>
    public static GameObject buttonAudio;

    /// <summary>A new object under parent (null: scene root); UI objects get a RectTransform.</summary>
    public static GameObject Obj(string name, GameObject parent, bool ui = true) {
        GameObject go = new GameObject(name);
        if (ui) {
            go.AddComponent<RectTransform>();
        }
        if (parent != null) {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    public static GameObject Label(string name, GameObject parent, string text) {
        GameObject go = Obj(name, parent);
        go.AddComponent<Text>().text = text;
        return go;
    }

    public static GameObject Pic(string name, GameObject parent) {
        GameObject go = Obj(name, parent);
        go.AddComponent<RawImage>();
        return go;
    }

    /// <summary>A button (with a label child when given); a press plays the click, then the handler.</summary>
    public static GameObject Btn(string name, GameObject parent, Action onClick, string label = null) {
        GameObject go = Obj(name, parent);
        Button b = go.AddComponent<Button>();
        SoundAudio click = buttonAudio.GetComponent<SoundAudio>();
        b.onClick.AddListener(() => click.PlayButtonSound());
        if (onClick != null) {
            b.onClick.AddListener(() => onClick());
        }
        if (label != null) {
            Label(name + "Label", go, label);
        }
        return go;
    }

    /// <summary>The scene's music source with its three game-end tunes.</summary>
    public static GameObject MusicObject() {
        GameObject music = Obj("MusicAudio", null, false);
        music.AddComponent<AudioSource>();
        MusicAudio musicAudio = music.AddComponent<MusicAudio>();
        musicAudio.playerWinning = Clip("PlayerWinning", 60f);
        musicAudio.playerLosing = Clip("PlayerLosing", 60f);
        musicAudio.playerDrawnGame = Clip("PlayerDrawnGame", 60f);
        return music;
    }

    /// <summary>A button with a component T on it that a press (after the click) goes to.</summary>
    public static T Btn<T>(string name, GameObject parent, Action<T> onClick, string label = null) where T : Component {
        GameObject go = Btn(name, parent, null, label);
        T c = go.AddComponent<T>();
        go.GetComponent<Button>().onClick.AddListener(() => onClick(c));
        return c;
    }

    public static GameObject SoundObject(string name) {
        GameObject go = Obj(name, null, false);
        go.AddComponent<AudioSource>();
        SoundAudio s = go.AddComponent<SoundAudio>();
        s.buttonPress = Clip("ButtonPress", 0.2f); s.counterChange = Clip("CounterChange", 0.5f);
        s.disaster = Clip("Disaster", 2f); s.swoosh = Clip("Swoosh", 0.5f); s.cardFlip = Clip("CardFlip", 0.3f);
        s.cardDrop = Clip("CardDrop", 0.3f); s.diceShake = Clip("DiceShake", 1f); s.cardsShuffle = Clip("CardsShuffle", 1f);
        s.hostageKill = Clip("HostageKill", 1f); s.hostageSave = Clip("HostageSave", 1f); s.gameWon = Clip("GameWon", 3f);
        s.busMoving = Clip("BusMoving", 2f); s.busStopping = Clip("BusStopping", 1f); s.busCrash = Clip("BusCrash", 2f);
        return go;
    }

    public static Texture Tex(string name) {
        Texture2D t = new Texture2D(1, 1);
        t.name = name;
        return t;
    }

    public static AudioClip Clip(string name, float seconds) {
        return AudioClip.Create(name, (int) (seconds * 44100), 1, 44100, false);
    }

    /// <summary>The stats dialog's villain pictures and its overall and per-villain texts, on d.</summary>
    public static NegotiatorStatsDialog AddStats(GameObject d) {
        NegotiatorStatsDialog s = d.AddComponent<NegotiatorStatsDialog>();
        s.arkayneTexture = Tex("Arkayne"); s.donnaTexture = Tex("Donna"); s.edTexture = Tex("Quinn");
        s.connorTexture = Tex("Connor"); s.rolphDolphTexture = Tex("RolphDolph");
        s.ltJacksonTexture = Tex("Jackson"); s.gonzaloTexture = Tex("Gonzalo");
        s.villainImage = Pic("StatsVillainImage", d);
        s.overallGamesWonTxt = Label("OverallGamesWon", d, "0");
        s.overallGamesLostTxt = Label("OverallGamesLost", d, "0");
        s.overallHostagesSavedTxt = Label("OverallHostagesSaved", d, "0");
        s.overallHostagesKilledTxt = Label("OverallHostagesKilled", d, "0");
        s.overallRatingTxt = Label("OverallRating", d, "");
        s.overallStreakTxt = Label("OverallStreak", d, "");
        s.villainGamesWonTxt = Label("VillainGamesWon", d, "0");
        s.villainGamesLostTxt = Label("VillainGamesLost", d, "0");
        s.villainHostagesSavedTxt = Label("VillainHostagesSaved", d, "0");
        s.villainHostagesKilledTxt = Label("VillainHostagesKilled", d, "0");
        s.villainRatingTxt = Label("VillainRating", d, "");
        s.villainStreakTxt = Label("VillainStreak", d, "");
        Btn("CloseStatsButton", d, () => s.CloseButtonPressed(), "Close");
        return s;
    }

    /// <summary>The trophy detail dialog's title, description, picture and close button, on d.</summary>
    public static TrophyDisplayDialog AddTrophyDisplay(GameObject d, string closeButton, string closeLabel) {
        TrophyDisplayDialog td = d.AddComponent<TrophyDisplayDialog>();
        td.titleText = Label("TrophyTitle", d, "");
        td.descriptionText = Label("TrophyDescription", d, "");
        td.achievementImage = Pic("TrophyImage", d);
        td.hardImage = Tex("HardTrophy"); td.mediumImage = Tex("MediumTrophy"); td.easyImage = Tex("EasyTrophy");
        Btn(closeButton, d, () => td.CloseButtonPressed(), closeLabel);
        return td;
    }

    /// <summary>The settings dialog's controls on d: tutorial, expansions, the volume sliders,
    /// reset stats, privacy and close.</summary>
    public static Settings AddSettings(GameObject d, GameObject music, GameObject effects) {
        Settings s = d.AddComponent<Settings>();
        s.musicAudio = music;
        s.effectsAudio = effects;
        s.buttonAudio = buttonAudio;
        s.tutorialButton = Btn("TutorialButton", d, () => s.TutorialButtonPressed(), "Disable");
        s.expansionsButton = Btn("ExpansionsButton", d, () => s.OfferExpansionsButtonPressed(), "Don't Select");
        s.musicVolumeSlider = Obj("MusicVolumeSlider", d);
        s.musicVolumeSlider.AddComponent<Slider>();
        s.musicVolumeSlider.AddComponent<MusicVolumeSlider>().settings = d;
        s.effectsVolumeSlider = Obj("EffectsVolumeSlider", d);
        s.effectsVolumeSlider.AddComponent<Slider>();
        s.effectsVolumeSlider.AddComponent<EffectVolumeSlider>().settings = d;
        Btn("ResetStatsButton", d, () => s.ResetStatsButtonPressed(), "Reset Stats");
        Btn("PrivacyButton", d, () => s.PrivacyButtonPressed(), "Privacy");
        Btn("CloseSettingsButton", d, () => s.ExitButtonPressed(), "Close");
        return s;
    }
}
