/*
 * Handles main-menu buttons: it switches between menu panels and starts online or offline play by
 * loading the scene of the saved slot's current world.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebSocketSharp;
using static LoadingManager;

public class MenuManager : MonoBehaviour
{
    public List<CanvasGroup> Menus;

    /// <summary>
    /// Returns a new SaveSlot when nothing is saved under PLAYER_ID, and the stored one otherwise.
    /// </summary>
    SaveSlot Load()
    {
        SaveSlot slot = new();
        if (SaveManager.HasKey(PLAYER_ID))
            slot = SaveManager.Load<SaveSlot>(PLAYER_ID);

        return slot;
    }

    public void PlayOnline() 
    {
        if (PLAYER_NAME.IsNullOrEmpty())
        { 
            CantDoThat.instance.CantDo("Set a name first.", 0.75f);
            return;
        }

        // PLAYING_ONLINE is set before the connection check, so a failed attempt leaves it false.
        bool online = CONNECTED;
        PLAYING_ONLINE = online;
        if (!online)
        {
            Debug.LogError("You aren't connected to the internet...");
            return;
        }

        var slot = Load();
        var world = slot.GetWorld(slot.world);
        SaveSlot.CurrentWorld = world;

        SceneManager.LoadScene(world.Scene);
    }

    public void PlayOffline()
    { 
        PLAYING_ONLINE = false;
        var slot = Load();
        var world = slot.GetWorld(slot.world);
        SaveSlot.CurrentWorld = world;

        SceneManager.LoadScene(world.Scene);
    }

    public void OpenMenu(string name)
    {
        // Only panels whose GameObject name matches exactly are shown and all others are hidden,
        // so an unknown name hides every panel.
        Menus.ForEach(x => {
            if (x.gameObject.name == name)
                x.Group(true);
            else
                x.Group(false);
        });
    }
}
