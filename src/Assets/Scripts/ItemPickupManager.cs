/*
 * Pops up a short-lived notification for each picked-up item, then fades it out and destroys it.
 */
using UnityEngine;

public class ItemPickupManager : MonoBehaviour
{
    public static ItemPickupManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    public ItemPickupSlot defaultSlot;

    public void Pickup(ItemSlot item)
    {
        // For an amount of 3, the text is "3 " followed by the item name at 90% size.
        string name = $"{item.amount} <size=90%>{item.item.name}";

        var slot = Instantiate(defaultSlot, transform);
        slot.Init(name, item.item.sprite);
        this.DOAfter(() => {
            slot.group.Group(false, 0.65f, () => Destroy(slot.gameObject));
        }, 1.275f);
    }
}
