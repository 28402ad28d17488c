/*
 * Base class for windows that registers each instance in a static list, so any window can ask
 * whether some window is open. Open and Close set IsOpen and show or hide the optional
 * CanvasGroup, and Toggle switches between them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIElement : MonoBehaviour
{
    public bool IsOpen;
    public static List<UIElement> elements = new List<UIElement>();
    public static bool IsUIElementOpen => elements.Any(x => x.IsOpen == true);
    public CanvasGroup group;

    /// <summary>
    /// Subclasses that override Awake must call this, or IsUIElementOpen will ignore them.
    /// </summary>
    protected virtual void Awake()
    {
        elements.Add(this);
    }
    protected virtual void OnDestroy()
    {
        elements.Remove(this);
    }
    public virtual void Open()
    {
        IsOpen = true;
        if (group != null)
            group.Group(true);
    }
    public virtual void Close()
    {
        IsOpen = false;
        if (group != null)
            group.Group(false);
    }

    public virtual void Toggle()
    {
        if (IsOpen)
            Close();
        else
            Open();
    }

    public static void CloseAllUIElements()
    {
        // Calls each element's Close, including any overrides.
        elements.ForEach(x => { x.Close(); });
    }
}
