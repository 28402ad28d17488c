/*
 * What PlayerInteraction needs to range-check an object, pass its spec to InteractionManager and
 * trigger it.
 */
using UnityEngine;

public interface Interactable
{
    GameObject GetObject();
    float GetDistance();
    string GetInteractionSpec();
    void Interact(PlayerInteraction player);
}
