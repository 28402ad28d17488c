/*
 * Adds a picked-up item slot to the inventory, then hands it to the pickup manager. The default
 * item resource is loaded once, on first use.
 */
using UnityEngine;

public static class ItemManager
{
    static bool initialized = false;
    static ItemScript def_ItemScript;
    static GameStarter gs;

    public static void SpawnItems(ItemSlot item)
    {
        #region Init
        Init();
        #endregion

        Inventory.PickupItem(item);

        ItemPickupManager.Instance.Pickup(item);
    }

    static void Init()
    {
        // The flag makes the resource load happen only on the first call.
        if (initialized)
            return;

        initialized = true;
        def_ItemScript = Resources.Load<ItemScript>("Item");
    }
}
