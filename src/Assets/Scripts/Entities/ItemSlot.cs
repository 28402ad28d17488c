/*
 * Serializable records: an item paired with an amount, and burn and freeze flags for damage.
 */
using System;

[Serializable]
public class ItemSlot
{
    public ItemObj item;
    public int amount;

    public ItemSlot(ItemObj item, int amount)
    {
        this.item = item;
        this.amount = amount;
    }
}

[Serializable]
public class DamageInfo
{
    public bool burn;
    public bool freeze;
}
