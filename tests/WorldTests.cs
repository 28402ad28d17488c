/*
 * Gameplay is driven from the menu or the Hub through real input and frames. The tests cover an
 * online shared session with its players, spawning at the portal, switching environment children
 * on and off by player position, the portal prompt and void menu, spending XP on levels, the map
 * and inventory keys, chat lines and the FPS text. The == null checks go through Unity's equality
 * operator, which also reports destroyed objects as null.
 */
using System;
using System.Linq;
using Fusion;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using Object = UnityEngine.Object;

public class WorldTests
{
    const string Prompt = "<sprite name=\"KBE\"> to jump into void.";

    [Fact]
    public void OnlineStartsASharedSessionAndSpawnsThePlayers()
    {
        Game.Menu();
        Scenes.Type("Name", "Ada");
        Scenes.Click("PlayOnline");
        Game.Run(0.5f);
        Assert.True(Game.Shows("Connecting to the server..."));
        var runner = GameStarter.Instance.runner;
        Assert.Equal((GameMode.Shared, "HubTestRoom"), (runner.GameMode, runner.SessionInfo.Name));
        Assert.True(GameManager.Instance != null && Player.Instance != null);

        // Calling OnPlayerLeft directly with the session's only player is expected to clear
        // Player.Instance.
        GameStarter.Instance.OnPlayerLeft(runner, runner.ActivePlayers.Single());
        Assert.True(Player.Instance == null);
    }

    [Fact]
    public void PlayerAppearsAtThePortalAndTheLoadingScreenGoes()
    {
        Game.Hub();
        // The Vector2 cast drops z, so only x = 5 and y = 0 are compared.
        Assert.Equal(new Vector2(5, 0), (Vector2)Player.Instance.transform.position);
        Assert.True(Object.FindObjectOfType<WorldLoadingManager>() == null);
    }

    [Fact]
    public void FarEntitiesAreSwitchedOffAndDestroyedOnesDropped()
    {
        Game.Hub();
        var environment = Object.FindObjectOfType<EnvironmentManager>().transform;
        var tree = environment.GetChild(0).gameObject;
        var rock = environment.GetChild(1).gameObject;
        Assert.True(tree.activeSelf);
        // At spawn the first child is active and the second is not, so whether a child is active
        // depends on the player's position.
        Assert.False(rock.activeSelf);

        // The destroyed first child must not stop the second from being switched on once the
        // player moves to x = 60.
        Object.Destroy(tree);
        Player.Instance.transform.position = new Vector3(60, 0, 0);
        Game.Run(1);
        Assert.True(rock.activeSelf);
    }

    [Fact]
    public void EAtThePortalTakesThePlayerIntoTheVoidMenu()
    {
        Game.Hub();
        Assert.True(Game.Shows(Prompt));
        // At x = 20 the prompt is hidden and E opens nothing.
        Player.Instance.transform.position = new Vector3(20, 0, 0);
        Game.Run(0.3f);
        Game.Press("e");
        Assert.False(Game.Shows(Prompt));
        Assert.False(Game.Shows("[Continue]"));

        Player.Instance.transform.position = new Vector3(5.3f, 0, 0);
        Game.Run(0.3f);
        // Back near the portal, E puts the player in the void and snaps them to (5, 0).
        InputAction.Press("e");
        Game.Run(0.5f);
        Assert.True(Player.Instance.Movement.inVoid);
        Assert.Equal(new Vector2(5, 0), (Vector2)Player.Instance.transform.position);
        Assert.True(Game.Shows("[Continue]"));
    }

    [Fact]
    public void VoidMenuShowsOneMenuContinueHealsQuitSaves()
    {
        Game.Hub();
        Game.Press("e");
        Game.Click("Levels");
        Assert.True(Game.Shows("Strength<pos=50%><size=87%>0 -> <color=white>0"));
        Game.Click("Quests");
        Assert.True(Game.Shows("Quests"));
        Assert.False(Game.Shows("[Apply]"));

        // Continue is expected to refill HP from 10, so the health bar reads 100.
        Player.Instance.Health.hp = 10;
        Game.Click("Continue");
        Assert.False(Game.Shows("[Continue]"));
        Assert.False(Player.Instance.Movement.inVoid);
        Assert.Equal(100, HealthBarScript.Instance.slider.value);

        Game.Press("e");
        bool saved = false;
        // The save is checked at the moment Application.quitting fires, and the handler is removed
        // right after the click.
        Action onQuit = () => saved = SaveManager.HasKey(LoadingManager.PLAYER_ID);
        Application.quitting += onQuit;
        Scenes.Click("Quit");
        Application.quitting -= onQuit;
        Assert.True(saved);
    }

    [Fact]
    public void LevelingSpendsXpWithinLimits()
    {
        Game.Hub();
        Inventory.XP = 1;
        int updates = 0;
        Action onUpdate = () => updates++;
        Inventory.UpdateStats += onUpdate;
        Game.Press("e");
        Game.Click("Levels");
        // With 1 XP the second Plus has no effect, so the preview shows 1 in #00D1FF; Minus
        // returns it to 0 in white.
        Scenes.Click("Plus");
        Scenes.Click("Plus");
        Assert.True(Game.Shows("Strength<pos=50%><size=87%>0 -> <color=#00D1FF>1"));
        Scenes.Click("Minus");
        Assert.True(Game.Shows("Strength<pos=50%><size=87%>0 -> <color=white>0"));
        Scenes.Click("Plus");
        Scenes.Click("Apply");
        Inventory.UpdateStats -= onUpdate;
        // Apply spends the 1 XP on Strength and raises UpdateStats once.
        Assert.Equal((1, 0, 1), (Inventory.GetStat(Inventory.STRENGTH).Level, Inventory.XP, updates));
        Assert.Equal(("0 xp", "-1 xp"), (XPDisplay.Instance.text.text, XPDisplay.Instance.change.text));
    }

    [Fact]
    public void MapKeyTogglesTheMapButNotOverAnotherWindow()
    {
        Game.Hub();
        Game.Press("m");
        Assert.True(Game.Shows("Map"));
        // The keys are pressed with no frames run between them; after M, Tab, M the map is closed
        // and the inventory is shown, so M does not open the map over it.
        InputAction.Press("m");
        InputAction.Press("tab");
        Game.Press("m");
        Assert.False(Game.Shows("Map"));
        Assert.True(Game.Shows("Inventory"));

        // A fresh Hub shows that M works again, so the blocked state does not carry over.
        Game.Hub();
        Game.Press("m");
        Assert.True(Game.Shows("Map"));
    }

    [Fact]
    public void ChatSendsNamedLinesThatFade()
    {
        Game.Menu();
        Scenes.Type("Name", "Ada");
        Scenes.Click("PlayOffline");
        Game.Run(1);
        Game.Press("t");
        Scenes.Type("ChatInput", "");
        Scenes.Type("ChatInput", "hello");
        Game.Run(0.3f);
        Assert.Equal(1, Game.Find<Transform>("Lines").childCount);
        Assert.True(Game.Shows("Ada: hello"));
        InputAction.Press("t");
        Game.Run(3);
        Assert.False(Game.Shows("Ada: hello"));
    }

    [Fact]
    public void DebugKeyTogglesTheFpsText()
    {
        Game.Hub();
        var text = Game.Find<TMPro.TextMeshProUGUI>("FPS");
        Game.Press("f3");
        // Every tick is 0.05 s, so the counter is expected to read 1 / 0.05 = 20.
        Assert.True(Game.Shows($"{(int)(1f / 0.05f)}"));
        InputAction.Press("f3");
        Assert.False(text.enabled);
    }
}
