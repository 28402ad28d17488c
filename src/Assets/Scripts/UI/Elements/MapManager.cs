/*
 * Map window toggled by the Map input action. It starts closed and, like the other windows,
 * refuses to open while another one is open.
 */
using UnityEngine;

public class MapManager : UIElement
{
    // Input
    InputMaster input;
    void Start()
    {
        group = GetComponent<CanvasGroup>();
        Close();

        input = new InputMaster();
        input.Enable();

        input.UI.Map.started += (_) =>
        {
            Toggle();
        };
    }

    public override void Toggle()
    {
        if (IsUIElementOpen && !IsOpen)
            return;

        base.Toggle();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Releases the input actions created in Start.
        input.Disable();
    }
}
