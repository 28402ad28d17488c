// The host's part: the scenes as Unity's scene files would hold them, and its screen, mouse and keyboard.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fusion;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Controls are found by GameObject name, so the names given here are the words a typed line uses,
/// such as click PlayOnline.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Program calls this before loading Menu; each builder is stored under the name LoadScene is
    /// given.
    /// </summary>
    public static void Register()
    {
        // Resources.Load<Sprite>("Empty") returns this sprite; any other path gives null.
        Resources.assets["Empty"] = new Sprite { name = "Empty" };
        SceneManager.builders["Menu"] = Menu;
        SceneManager.builders["Hub"] = Hub;
        SceneManager.builders["WorldLoading"] = WorldLoading;
    }

    /// <summary>
    /// Main starts at alpha 1 and Credits at 0, so only Main's texts reach Screen at first.
    /// </summary>
    static void Menu()
    {
        var root = Obj("Menu");
        var loading = Add<LoadingManager>(root);
        var menu = Add<MenuManager>(root);
        var main = Group("Main", root, 1);
        var credits = Group("Credits", root);
        menu.Menus = new List<CanvasGroup> { main, credits };
        Text("Title", main, "Void Islands");
        // Submitting the Name field, as the type command does, stores the text through
        // LoadingManager.SetName into PLAYER_NAME.
        Add<TMP_InputField>("Name", main).onSubmit.AddListener(loading.SetName);
        Text("NameLabel", main, "<Name>");
        Button("PlayOnline", main, menu.PlayOnline);
        Button("PlayOffline", main, menu.PlayOffline);
        Button("Credits", main, () => menu.OpenMenu("Credits"));
        Text("Thanks", credits, "Made with Unity and Photon Fusion");
        Button("Back", credits, () => menu.OpenMenu("Main"));
        // Its Popup group starts at alpha 0 and its text is empty, so nothing of it shows at
        // first.
        Text("Text", Group("Popup", Add<CantDoThat>("CantDoThat", null)));
    }

    /// <summary>
    /// Player and GameManager are built as prefabs, left out of finds and frames; GameStarter
    /// receives them through the NetworkPrefabRef fields below.
    /// </summary>
    static void Hub()
    {
        var player = Prefab("Player");
        Add<NetworkObject>(player);
        Add<Player>(player);
        Add<PlayerMovement>(player);
        Add<Health>(player);
        Add<PlayerInteraction>(player);
        var manager = Prefab("GameManager");
        Add<NetworkObject>(manager);
        Add<GameManager>(manager);
        var starter = Add<GameStarter>("GameStarter", null);
        // Set writes GameStarter's private fields by reflection; a misspelled name makes GetField
        // return null and the call throw NullReferenceException.
        Set(starter, "networkPlayerPrefab", new NetworkPrefabRef { prefab = player.GetComponent<NetworkObject>() });
        Set(starter, "networkGameManager", new NetworkPrefabRef { prefab = manager.GetComponent<NetworkObject>() });
        Add<SceneInformation>("SceneInformation", null);
        Add<EventSystem>("EventSystem", null);
        // The last argument sets the x position, so the portal, Tree and Rock sit at 5, 12 and 60
        // along the x axis.
        Add<HubManager>("HubManager", null).primaryPortal = Add<VoidPortalScript>("Portal", null, 5);
        var environment = Add<EnvironmentManager>("Environment", null);
        Add<EntityDisabler>("Tree", environment, 12);
        Add<EntityDisabler>("Rock", environment, 60);

        // Canvas has no CanvasGroup, so it hides nothing; each panel under it is hidden or shown
        // by its own group's alpha.
        var canvas = Obj("Canvas");
        var interaction = Group("Interaction", canvas);
        Add<InteractionManager>(interaction).group = interaction;
        Text("Prompt", interaction);

        // The slot's fields point at parts of the PickupSlot prefab; Instantiate redirects such
        // fields to the clone's own copies.
        var pickupSlot = Add<ItemPickupSlot>(Prefab("PickupSlot"));
        pickupSlot.group = Add<CanvasGroup>(pickupSlot);
        pickupSlot.itemSprite = Add<Image>(pickupSlot);
        pickupSlot.text = Text("Text", pickupSlot);
        Add<ItemPickupManager>("Pickups", canvas).defaultSlot = pickupSlot;

        var slot = Prefab("Slot");
        Add<ItemSlotScript>(slot);
        Add<Image>(slot);
        Add<Image>("Icon", slot);
        Text("Amount", slot);
        var infoGroup = Group("InfoPanel", canvas);
        var info = Add<InfoPanelScript>(infoGroup);
        info.title = Text("Title", infoGroup);
        info.desc = Text("Description", infoGroup);
        var inventoryGroup = Group("Inventory", canvas);
        var inventory = Add<InventoryScript>(inventoryGroup);
        inventory.group = inventoryGroup;
        inventory.itemSlot = slot.gameObject;
        inventory.slotParent = Obj("Slots", inventoryGroup);
        inventory.info = info;
        Text("Title", inventoryGroup, "Inventory");

        var map = Group("Map", canvas);
        Add<MapManager>(map);
        Text("MapView", map, "Map");

        var chatGroup = Group("Chat", canvas);
        var chat = Add<Chat>(chatGroup);
        chat.group = chatGroup;
        Text("Title", chatGroup, "Chat");
        chat.chatRect = (RectTransform)Obj("Lines", chatGroup);
        chat.inputField = Add<TMP_InputField>("ChatInput", chatGroup);
        var line = Prefab("Line");
        chat.chat = line.gameObject;
        Add<TextMeshProUGUI>(line);
        // ignoreParentGroups makes Visible stop at the line, so a chat line with alpha above 0
        // shows even while the Chat panel is at 0.
        Add<CanvasGroup>(line).ignoreParentGroups = true;

        var voidGroup = Group("VoidPortalMenu", canvas);
        var portalMenu = Add<VoidPortalMenu>(voidGroup);
        portalMenu.group = voidGroup;
        Button("Levels", voidGroup, portalMenu.Levels);
        Button("Upgrades", voidGroup, portalMenu.Upgrade);
        Button("Quests", voidGroup, portalMenu.Quest);
        Button("Travel", voidGroup, portalMenu.Travel);
        Button("Continue", voidGroup, portalMenu.Continue);
        Button("Quit", voidGroup, portalMenu.QuitButton);
        var levels = Group("Levels", voidGroup);
        var leveling = Add<LevelingMenu>(levels);
        leveling.statParent = Obj("Stats", levels);
        leveling.levelText = Text("Level", levels);
        leveling.xpText = Text("XP", levels);
        Button("Apply", levels, leveling.Apply);
        var stat = Prefab("Stat");
        leveling.defaultStat = stat.gameObject;
        Text("Text", stat);
        Button("Plus", stat, null);
        Button("Minus", stat, null);
        portalMenu.menus = new List<CanvasGroup> { levels };
        // Each name gets a hidden group appended to menus after levels, and Last() is that new
        // group, given a Title with the name.
        foreach (var name in new[] { "Upgrades", "Quests", "Travel" })
        {
            portalMenu.menus.Add(Group(name, voidGroup));
            Text("Title", portalMenu.menus.Last(), name);
        }

        var health = Add<HealthBarScript>("HealthBar", canvas);
        health.isPlayer = true;
        health.slider = Add<Slider>("Fill", health);
        health.smoothSlider = Add<Slider>("Smooth", health);
        health.sslImage = Add<Image>(health.smoothSlider);
        health.cnames = new List<HealthBarScript.ColorName>
        {
            new() { name = "Normal", color = new Color(0.8f, 0.1f, 0.1f) },
            new() { name = "Burn", color = new Color(1, 0.5f, 0) },
            new() { name = "Freeze", color = new Color(0.3f, 0.8f, 1) },
        };
        var xp = Add<XPDisplay>("XP", canvas);
        xp.text = Text("Total", xp, "0 xp");
        xp.change = Text("Change", xp);
        // Screen skips disabled texts, so FPS stays off the printed screen until enabled.
        var fps = Text("FPS", canvas);
        fps.enabled = false;
        Add<FPSText>(fps);
    }

    /// <summary>
    /// The loading panel starts at alpha 1 showing Loading...; WorldLoadingManager.FadeToUnload
    /// fades it out and unloads this scene.
    /// </summary>
    static void WorldLoading()
    {
        var group = Group("WorldLoading", null, 1);
        var loading = Add<WorldLoadingManager>(group);
        loading.group = group;
        loading.text = Text("Text", group, "Loading...");
    }

    // Screen: the texts that are visible (active, enabled, and no CanvasGroup above them at alpha 0)
    public static List<string> Screen() => Object.FindObjectsOfType<TextMeshProUGUI>()
        .Where(t => t.enabled && t.text != "" && Visible(t.transform)).Select(t => t.text).ToList();

    /// <summary>
    /// Walks up the parents: a CanvasGroup at alpha 0 or less hides everything below it, a group
    /// with ignoreParentGroups stops the walk, and passing the root means visible; Prompt under
    /// Interaction at alpha 0 is hidden, while a chat Line is shown whatever the Chat group's
    /// alpha.
    /// </summary>
    static bool Visible(Transform t)
    {
        var group = t?.GetComponent<CanvasGroup>();
        // One test covers both ends: a null t means the walk passed the root and returns true,
        // while a hidden group returns false.
        if (t == null || group != null && group.alpha <= 0) return t == null;
        return group != null && group.ignoreParentGroups || Visible(t.parent);
    }

    // Mouse and keyboard
    public static void Click(string name) => Object.FindObjectsOfType<Button>()
        .First(b => b.gameObject.name == name && b.interactable && Visible(b.transform)).onClick.Invoke();

    /// <summary>
    /// Takes the first visible field with that name, sets its text and raises onSubmit with the
    /// same text; with none, First throws InvalidOperationException, which Program reports.
    /// </summary>
    public static void Type(string name, string text)
    {
        var field = Object.FindObjectsOfType<TMP_InputField>().First(f => f.gameObject.name == name && Visible(f.transform));
        field.text = text;
        field.onSubmit.Invoke(text);
    }

    static Transform Obj(string name, Component parent = null, float x = 0)
    {
        var obj = new GameObject(name);
        obj.transform.SetParent(parent?.transform);
        obj.transform.position = new Vector3(x, 0, 0);
        return obj.transform;
    }

    /// <summary>
    /// prefab = true keeps the object and all its children out of activeInHierarchy, so they get no
    /// Awake or frames and are not found; Instantiate's clones are not prefabs.
    /// </summary>
    static Transform Prefab(string name) => new GameObject(name) { prefab = true }.transform;
    static T Add<T>(string name, Component parent, float x = 0) where T : Component, new() => Add<T>(Obj(name, parent, x));
    static T Add<T>(Component on) where T : Component, new() => on.gameObject.AddComponent<T>();

    static CanvasGroup Group(string name, Component parent, float alpha = 0)
    {
        var group = Add<CanvasGroup>(name, parent);
        group.alpha = alpha;
        return group;
    }

    static TextMeshProUGUI Text(string name, Component parent, string text = "")
    {
        var tmp = Add<TextMeshProUGUI>(name, parent);
        tmp.text = text;
        return tmp;
    }

    /// <summary>
    /// Each button carries a Label text "[name]", so Screen lists "[PlayOnline]" for the PlayOnline
    /// button.
    /// </summary>
    static void Button(string name, Component parent, Action click)
    {
        var button = Add<Button>(name, parent);
        if (click != null) button.onClick.AddListener(click);
        Text("Label", button, $"[{name}]");
    }

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
