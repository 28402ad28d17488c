/*
 * Keeps one on-screen interaction prompt reachable through the static Instance, and shows or hides
 * it on request.
 */
using TMPro;
using UnityEngine;

public class InteractionManager : MonoBehaviour
{
    TextMeshProUGUI tmp;
    public static InteractionManager Instance { get; private set; }
    void Awake() => Instance = this;
    public CanvasGroup group;

    void Start()
    {
        tmp = GetComponentInChildren<TextMeshProUGUI>();
    }

    public void Interact(string action = "to interact")
    {
        // With the default action, the text is a sprite tag followed by " to interact.".
        tmp.text = "<sprite name=\"KBE\"> " + action + ".";
        group.Group(true);
    }
    public void StopInteracting()
    {
        group.Group(false);
    }
}
