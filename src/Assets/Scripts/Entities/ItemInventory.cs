/*
 * Keeps the player's items, experience and stat levels in static state that the whole game shares.
 * A pickup either adds to the existing slot for the same item or appends the slot, then raises
 * InventoryUpdate so listeners can redraw. Sort reorders the list in place and does not raise that
 * event. Setting XP first reports the old and new values to the XP display when one exists.
 * CurrentLevel is the sum of all stat levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class Inventory
{
    public static System.Action InventoryUpdate;
    public static List<ItemSlot> ItemInventory = new List<ItemSlot>() { };

    static int xp;
    public static System.Action UpdateStats;

    // Indexes
    // ---------------------------------------------------
    public static ItemSlot GetSlot(int index)
    {
        // Any index past the end, such as an unused slot in a fixed-size grid, gives null. A
        // negative index still throws from the list indexer.
        if (index >= ItemInventory.Count)
            return null;
        return ItemInventory[index];
    }

    // From physical objects
    // ---------------------------------------------------
    public static void PickupItem(ItemSlot slot)
    {
        // Items are matched by equality of the item field, so picking up the same item again adds
        // to the stored amount instead of making a new slot. A new item is stored as the passed
        // slot object itself.
        var index = ItemInventory.FindIndex(x => x.item == slot.item);
        if (index != -1)
            ItemInventory[index].amount += slot.amount;
        else
            ItemInventory.Add(slot);

        InventoryUpdate?.Invoke();
    }

    public static void PickupItems(List<ItemSlot> slots)
    {
        slots.ForEach(slot =>
        {
            var index = ItemInventory.FindIndex(x => x.item == slot.item);
            if (index != -1)
                ItemInventory[index].amount += slot.amount;
            else
                ItemInventory.Add(slot);
        });

        // Raised once after the whole batch, not once per slot.
        InventoryUpdate?.Invoke();
    }

    public static void Sort(InventorySortMode sort)
    {
        // Any other mode leaves the order unchanged. List.Sort is not stable, so entries with
        // equal keys may swap places.
        switch(sort)
        {
            case InventorySortMode.Category:
                ItemInventory.Sort((x, y) => x.item.category.CompareTo(y.item.category));
                break;
            case InventorySortMode.Amount:
                ItemInventory.Sort((x, y) => x.amount.CompareTo(y.amount));
                break;
        }
    }

    // ---------------------------------------------------

    // XP & Leveling
    public static int XP
    {
        get => xp;
        set
        {
            XPDisplay display = XPDisplay.Instance;
            if (display != null)
            {
                // The display is told before xp changes, so it sees the old value. Going from 50
                // to 30 passes a change of -20.
                display.UpdateText(xp, value);
                display.Add(value - xp);
            }
            xp = value;
        }
    }

    public static int CurrentLevel
    {
        get
        {
            int x = 0;
            // With levels 3, 0, 2, 0 and 1 this gives 6.
            Stats.ForEach(z => x += z.Level);
            return x;
        }
    }

    public const string STRENGTH = "Strength";
    public const string AGILITY = "Agility";
    public const string CONTROL = "Control";
    public const string ENCHANTMENT = "Enchantment";
    public const string FORTUNE = "Fortune";
    public static List<Stat> Stats = new Stat[] {
        new Stat()
        {
            Name = STRENGTH,
            Level = 0
        },
        new Stat()
        {
            Name = AGILITY,
            Level = 0
        },
        new Stat()
        {
            Name = CONTROL,
            Level = 0
        },
        new Stat()
        {
            Name = ENCHANTMENT,
            Level = 0
        },
        new Stat()
        {
            Name = FORTUNE,
            Level = 0
        }
    }.ToList();

    /// <summary>
    /// Returns null when no stat has exactly that name.
    /// </summary>
    public static Stat GetStat(string name) => Stats.Find(x => x.Name == name);
    public static int LevelStartCost = 12;
    public static float LevelCostIncrease = 1.08f;

    public enum InventorySortMode
    {
        Category,
        Amount
    }
}

[Serializable]
public class Stat
{
    public string Name;
    public int Level;
}
