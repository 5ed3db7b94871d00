using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as Program.Main does (the same scene builders, the splash first), with its own
/// PlayerPrefs file and a fixed Random seed, and drives it with the player's console commands.
/// </summary>
public sealed class GameHarness : IDisposable {
    public readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
    readonly int seed;

    /// <summary>prefs runs before the splash loads, to give PlayerPrefs saved values.</summary>
    public GameHarness(Action prefs = null, int seed = 1) {
        this.seed = seed;
        Restart(prefs);
    }

    /// <summary>Starts the game again on the same PlayerPrefs file, as a player relaunching it.</summary>
    public void Restart(Action prefs = null) {
        Engine.Reset(PrefsFile, seed, true);
        if (prefs != null) {
            prefs();
        }
        Program.RegisterScenes();
        SceneManager.LoadScene("Splash");
    }

    /// <summary>Runs the commands in order; returns what the last one printed.</summary>
    public string Run(params string[] commands) {
        string output = "";
        foreach (string command in commands) {
            output = Engine.Execute(command);
        }
        return output;
    }

    public string Look() {
        return Engine.Execute("look");
    }

    /// <summary>
    /// A new game against Arkayne, tutorial declined, waiting for the first card; with an expansion
    /// bought (expansions), the expansions are confirmed first.
    /// </summary>
    public GameControl NewGame(bool expansions = false) {
        Run("click StartButton", "click PlayArkayneButton");
        if (expansions) {
            Run("click ExpansionsOKButton");
        }
        Run("click PrivacyPolicyDialogOkButton", "click VillainIntroductionDialogOkButton", "click VillainSpecialRulesDialogOkButton",
            "click NoTutorialButton", "tap");
        return Get<GameControl>("GameControl");
    }

    /// <summary>Ends the conversation from its button, confirming it; returns the screen then.</summary>
    public string EndConversation() {
        return Run("click EndConversationButton", "click ConfirmEndConversationDialogYesButton", "look");
    }

    /// <summary>The buttons the (first) `Buttons:` line of a `look` lists as ones that can be pressed.</summary>
    public static string[] Buttons(string look) {
        string line = look.Split('\n').FirstOrDefault(l => l.StartsWith("Buttons: "));
        return line == null ? new string[0] : line.Substring(9).Trim().Split(", ");
    }

    /// <summary>True when `look` lists the button as one that can be pressed.</summary>
    public static bool CanPress(string look, string button) {
        foreach (string line in look.Split('\n')) {
            if (line.StartsWith("Buttons: ") && Array.IndexOf(line.Substring(9).Trim().Split(", "), button) >= 0) {
                return true;
            }
        }
        return false;
    }

    /// <summary>A component of the active object with this name.</summary>
    public static T Get<T>(string name) {
        GameObject go = GameObject.Find(name);
        Assert.True(go != null, "no active object " + name);
        return go.GetComponent<T>();
    }

    public void Dispose() {
        Engine.Reset(PrefsFile, seed, true);
        File.Delete(PrefsFile);
    }
}
