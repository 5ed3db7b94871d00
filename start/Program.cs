using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: registers the builder of each scene the code loads, loads the splash scene and
/// runs the engine's frame loop on console input until the input ends or the game quits.
/// </summary>
public static class Program {
    /// <summary>
    /// One builder per scene name passed to SceneManager.LoadScene; the tests register the same.
    /// </summary>
    public static void RegisterScenes() {
        Engine.RegisterScene("Splash", SplashBuilder.Build);
        Engine.RegisterScene("GamePlay", GamePlayBuilder.Build);
    }

    public static void Main(string[] args) {
        // PlayerPrefs file from UNITY_PREFS_FILE (or ./playerprefs.txt); a new seed each run.
        Engine.Reset(null, Environment.TickCount);
        RegisterScenes();
        SceneManager.LoadScene("Splash");
        Engine.RunConsole(Console.In, Console.Out);
    }
}
