/*
 * Each frame finds the nearest Interactable within that object's own reach and, only when the
 * choice changes, tells InteractionManager to show its spec or stop; pressing Interact acts on the
 * current choice, if any.
 */
using System.Linq;
using UnityEngine;

public class PlayerInteraction : MonoBehaviour
{
    public Player player;
    InputMaster input;
    Interactable current;

    void Start()
    {
        player = GetComponent<Player>();
        input = new InputMaster();
        input.Enable();
        input.Player.Interact.started += c => current?.Interact(this);
    }

    void OnDestroy() => input?.Dispose();

    void Update()
    {
        var near = FindObjectsOfType<MonoBehaviour>().OfType<Interactable>()
            .Where(x => Distance(x) <= x.GetDistance())
            .OrderBy(Distance).FirstOrDefault();
        // Skipping an unchanged pick keeps InteractionManager from being called every frame.
        if (near == current)
            return;

        current = near;
        if (near == null)
            InteractionManager.Instance.StopInteracting();
        else
            InteractionManager.Instance.Interact(near.GetInteractionSpec());
    }

    float Distance(Interactable x) => Vector2.Distance(x.GetObject().transform.position, transform.position);
}
