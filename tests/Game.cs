/*
 * Test helpers drive the game through its static entry points. Menu resets the shared static state
 * and loads the Menu scene, and Hub builds on Menu by clicking PlayOffline. Press and Click feed
 * input and then run frames so the UI can react.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does, with a fresh save folder, and runs its frames.
public static class Game
{
    static Game() => Scenes.Register();

    public static void Run(float seconds)
    {
        // Each tick advances 0.05 s, so Run(0.05f) is one tick and Run(0.1f) is two; for other
        // lengths the float sum can add one extra tick.
        for (float t = 0; t < seconds; t += 0.05f)
            Engine.Tick(0.05f);
    }

    public static void Menu()
    {
        // A new GUID folder on each call keeps saves written by one test out of the next.
        Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "GameTests", Guid.NewGuid().ToString()));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        LoadingManager.PLAYER_NAME = null;
        Inventory.ItemInventory.Clear();
        Inventory.Stats.ForEach(s => s.Level = 0);
        Object.FindObjectsOfType<CantDoThat>().ToList().ForEach(c => Object.Destroy(c.gameObject));
        SceneManager.LoadScene("Menu");
        Run(0.1f);
    }

    public static void Hub()
    {
        Menu();
        Scenes.Click("PlayOffline");
        Run(1);
    }

    public static void Press(string key)
    {
        InputAction.Press(key);
        Run(0.3f);
    }

    public static void Click(string name)
    {
        Scenes.Click(name);
        Run(0.3f);
    }

    public static bool Shows(string text) => Scenes.Screen().Contains(text);
    public static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>().First(x => x.gameObject.name == name);
}
