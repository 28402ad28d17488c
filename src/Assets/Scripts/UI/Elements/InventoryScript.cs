/*
 * Inventory window that builds a fixed grid of 70 slot widgets once and fills them from Inventory
 * by index. It redraws after every InventoryUpdate and whenever it opens, sorting the inventory by
 * category first. Hovering a slot shows the info panel for the item at that index.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryScript : UIElement
{
    [Header("Defaults")]
    public GameObject itemSlot;

    [Header("References")]
    public Transform slotParent;
    public InfoPanelScript info;

    List<ItemSlotScript> slots = new List<ItemSlotScript>();

    const int MAX_SLOTS = 70;

    InputMaster input;
    void Start()
    {
        input = new InputMaster();
        input.Enable();

        input.UI.Inventory.started += ctx => { Toggle(); };

        for (int i = 0; i < MAX_SLOTS; i++)
        {
            // Copies the loop variable so each hover callback keeps its own index.
            int x = i;
            GameObject o = Instantiate(itemSlot, slotParent);
            var script = o.GetComponent<ItemSlotScript>();
            script.UpdateSlot(Inventory.GetSlot(i));
            script.hover = () => OnHover(x);
            script.stophover = () => info.Show(false);
            slots.Add(script);
        }

        Inventory.InventoryUpdate += UpdateInventory;
    }

    private void OnDisable()
    {
        Inventory.InventoryUpdate -= UpdateInventory;
        input.Dispose();
    }

    public override void Toggle()
    {
        // Will not open while another UI element is open, but can still close itself.
        if (IsUIElementOpen && !IsOpen)
            return;

        base.Toggle();

        if (IsOpen)
            UpdateInventory();
    }

    void UpdateInventory()
    {
        // Sorting before reading keeps the widgets in step with the list order. Entries beyond the
        // 70th are not shown.
        Inventory.Sort(Inventory.InventorySortMode.Category);
        for (int z = 0; z < slots.Count; z++)
        {
            slots[z].UpdateSlot(Inventory.GetSlot(z));
        }
    }

    void OnHover(int i)
    {
        ItemSlot slot = Inventory.GetSlot(i);
        // An empty slot hides the panel instead of leaving old text showing.
        if (slot == null)
        {
            info.Show(false);
            return;
        }
        info.UpdateItem(slot.item);
        info.Show(true);
    }

}
