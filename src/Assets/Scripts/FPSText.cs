/*
 * Shows an on-screen frame-rate readout that the debug toggle action turns on and off. The readout
 * refreshes every half second while it is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;

public class FPSText : MonoBehaviour
{
    TextMeshProUGUI text;
    bool troll;

    private Coroutine update;
    bool open = false;
    void Start()
    {
        var input = InputManager.Input;
        input.UI.ToggleDebug.started += Toggle;
        input.UI.PauseEditor.started += Pause;

        text = GetComponent<TextMeshProUGUI>();
    }

    IEnumerator UPDTEXT()
    {
        while (true)
        {
            // The frame rate is taken from the current frame only and truncated; for example, a
            // 0.016 s frame shows 62.
            text.text = $"{(int)(1f / Time.unscaledDeltaTime)}";
            // WaitForSeconds uses scaled time, so the readout stops refreshing while
            // Time.timeScale is 0.
            yield return new WaitForSeconds(0.5f);
        }
    }

    void Toggle(InputAction.CallbackContext c)
    {
        open = !open;

        text.enabled = open;

        // A coroutine is started each time the readout opens and stopped when it closes, so only
        // one refresh loop runs at a time.
        if (open) update = StartCoroutine(UPDTEXT());
        else if (update != null)
        {
            StopCoroutine(update);
            update = null;
        }
        
    }

    void Pause(InputAction.CallbackContext c)
    {
    }

    private void OnDisable()
    {
        var input = InputManager.Input;

        input.UI.ToggleDebug.started -= Toggle;
    }
}
