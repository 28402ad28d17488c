/*
 * Key bindings as InputActions in UI and Player sets; Enable, Disable and Dispose act on all six
 * together, and InputManager hands out one shared instance.
 */
using System;
using UnityEngine.InputSystem;

public class InputMaster : IDisposable
{
    public class UIActions
    {
        public InputAction Inventory = new InputAction("Inventory", binding: "<Keyboard>/tab");
        public InputAction Map = new InputAction("Map", binding: "<Keyboard>/m");
        public InputAction OpenChat = new InputAction("OpenChat", binding: "<Keyboard>/t");
        public InputAction ToggleDebug = new InputAction("ToggleDebug", binding: "<Keyboard>/f3");
        public InputAction PauseEditor = new InputAction("PauseEditor", binding: "<Keyboard>/p");
    }

    public class PlayerActions
    {
        public InputAction Interact = new InputAction("Interact", binding: "<Keyboard>/e");
    }

    public UIActions UI = new UIActions();
    public PlayerActions Player = new PlayerActions();

    /// <summary>
    /// Rebuilt on each read; a new action must be listed here too, or Enable and Disable skip it.
    /// </summary>
    InputAction[] All => new[] { UI.Inventory, UI.Map, UI.OpenChat, UI.ToggleDebug, UI.PauseEditor, Player.Interact };

    public void Enable() => Array.ForEach(All, x => x.Enable());
    public void Disable() => Array.ForEach(All, x => x.Disable());
    public void Dispose() => Disable();
}

public static class InputManager
{
    static InputMaster input;

    public static InputMaster Input
    {
        get
        {
            // The first read creates and enables the instance; later reads share it.
            if (input == null)
            {
                input = new InputMaster();
                input.Enable();
            }
            return input;
        }
    }
}
