/*
 * Menu scene tests: Credits and MenuOpener leave only the chosen menu visible, and PlayOnline asks
 * for a name and then a connection while staying on Menu. PlayOffline loads the world saved under
 * PLAYER_ID in single-player mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Fusion;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void OpenMenuShowsOnlyThatMenu()
    {
        Game.Menu();
        Game.Click("Credits");
        Assert.True(Game.Shows("Made with Unity and Photon Fusion"));
        Assert.False(Game.Shows("[PlayOffline]"));
    }

    [Fact]
    public void MenuOpenerShowsOnlyThatMenu()
    {
        Game.Menu();
        var opener = new GameObject("Opener").AddComponent<MenuOpener>();
        var a = new GameObject("A").AddComponent<CanvasGroup>();
        var b = new GameObject("B").AddComponent<CanvasGroup>();
        // B starts hidden, so the result shows that the opener raised B and lowered A.
        b.alpha = 0;
        opener.Menus = new List<CanvasGroup> { a, b };
        opener.OpenMenu("B");
        Game.Run(0.3f);
        Assert.Equal((0f, 1f), (a.alpha, b.alpha));
    }

    [Fact]
    public void PlayOnlineWantsANameThenAConnection()
    {
        Game.Menu();
        Game.Click("PlayOnline");
        Assert.True(Game.Shows("Set a name first."));
        Game.Run(1);
        Assert.False(Game.Shows("Set a name first."));

        Scenes.Type("Name", "Ada");
        // Reachability is cut only after a name is set, so that the connection check is reached;
        // Game.Menu restores it for later tests.
        Application.internetReachability = NetworkReachability.NotReachable;
        var error = new StringWriter();
        var stderr = Console.Error;
        // Console errors are captured around the click alone and restored at once, so the message
        // can be read from the writer.
        Console.SetError(error);
        Scenes.Click("PlayOnline");
        Console.SetError(stderr);
        Assert.Contains("You aren't connected", error.ToString());
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PlayOfflineLoadsTheSavedWorld()
    {
        Game.Menu();
        var slot = new SaveSlot { world = 1 };
        slot.worlds.Add(new World { name = "Island", Scene = "Hub" });
        SaveManager.Save(LoadingManager.PLAYER_ID, slot);
        Scenes.Click("PlayOffline");
        Game.Run(1);
        Assert.Equal("Island", SceneInformation.instance.world.name);
        Assert.Equal(GameMode.Single, GameStarter.Instance.runner.GameMode);
    }
}
