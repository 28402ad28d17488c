/*
 * Menu shown at a void portal. It switches between child panels by GameObject name and calls
 * OnOpen on a panel when it is shown. Continue closes the menu, raises OnClose and heals the
 * player to full. QuitButton saves before quitting.
 */
using System.Collections.Generic;
using UnityEngine;

public class VoidPortalMenu : UIElement
{
    public static VoidPortalMenu Instance;
    public static System.Action OnClose;
    enum OpenMenu { None, Levels, Upgrade, Quests, Rest, Travel }
    OpenMenu menu;

    public List<CanvasGroup> menus;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public override void Open()
    {
        // Refuses to open while any window is open, this one included.
        if (IsUIElementOpen)
            return;

        base.Open();

        Open("");
    }

    public void Continue()
    {
        Close();

        OnClose?.Invoke();

        // The null-conditional skips healing when no Player instance exists.
        Player.Instance?.Health.HealToFull();
    }

    public void QuitButton()
    {
        GameManager.Instance.Save();
        Application.Quit();
    }

    public void Levels() => Open("Levels");
    /// <summary>
    /// Each name passed must match a panel's GameObject name exactly; Upgrade looks for Upgrades.
    /// </summary>
    public void Upgrade() => Open("Upgrades");
    public void Quest() => Open("Quests");
    public void Travel() => Open("Travel");

    void Open(string name)
    {
        menus.ForEach(x => 
        {
            // Every panel is shown or hidden on each call; a panel stays hidden unless its name
            // matches exactly.
            bool a = x.gameObject.name == name;
            x.Group(a);
            if (a && x.TryGetComponent(out VoidMenu v)) v.OnOpen();
        });
    }
}
