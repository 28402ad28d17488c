/*
 * Inventory UI is exercised from the Hub: spawned items merge into one slot with a pickup popup
 * that fades, the inventory shows 70 slots with info on hover, and the health bar shows its
 * values, effect colours and width.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ItemTests
{
    /// <summary>
    /// Descriptions end in " to build with.", which is the text the hover test looks for.
    /// </summary>
    static ItemObj Item(string name, int category) => new ItemObj { name = name, category = category, description = name + " to build with.", sprite = new Sprite() };

    [Fact]
    public void SpawnedItemsStackAndShowAPickupThatFades()
    {
        Game.Hub();
        var stone = Item("Stone", 2);
        ItemManager.SpawnItems(new ItemSlot(stone, 2));
        ItemManager.SpawnItems(new ItemSlot(stone, 3));
        Game.Run(0.3f);
        Assert.Equal(5, Inventory.ItemInventory.Single().amount);
        // The popup shows the latest spawn's 3, while the inventory holds the total of 5.
        Assert.True(Game.Shows("3 <size=90%>Stone"));
        Assert.Same(stone.sprite, Object.FindObjectOfType<ItemPickupSlot>().itemSprite.sprite);
        Game.Run(2.5f);
        Assert.Empty(Object.FindObjectsOfType<ItemPickupSlot>());
    }

    [Fact]
    public void InventoryShowsSortedSlotsAndInfoOnHover()
    {
        Game.Hub();
        Inventory.PickupItems(new List<ItemSlot> { new ItemSlot(Item("Stone", 2), 4), new ItemSlot(Item("Wood", 1), 7) });
        Game.Press("tab");
        var slots = Object.FindObjectsOfType<ItemSlotScript>();
        Assert.Equal(70, slots.Length);
        // Wood's 7 comes before Stone's 4 although Stone was picked up first; the third slot is
        // empty.
        Assert.Equal(new[] { "7", "4", "" }, slots.Take(3).Select(s => s.GetComponentInChildren<TextMeshProUGUI>().text));
        Assert.Equal("Empty", slots[2].GetComponentsInChildren<Image>()[1].sprite.name);

        slots[0].Hover();
        Game.Run(0.3f);
        Assert.True(Game.Shows("Wood to build with."));
        slots[0].StopHover();
        Game.Run(0.3f);
        Assert.False(Game.Shows("Wood to build with."));
    }

    [Fact]
    public void HealthBarShowsValuesColourAndWidth()
    {
        Game.Hub();
        var bar = HealthBarScript.Instance;
        bar.UpdateHP(50, 120, new DamageInfo { freeze = true });
        Assert.Equal((50f, 120f), (bar.slider.value, bar.slider.maxValue));
        // Freeze alone gives this light blue; with burn also set the colour turns orange, so burn
        // takes precedence.
        Assert.Equal(new Color(0.3f, 0.8f, 1), bar.sslImage.color);
        Assert.Equal(120, bar.GetComponent<RectTransform>().sizeDelta.x);
        // After a second the smooth slider has caught up to the new value of 50.
        Game.Run(1);
        Assert.Equal(50, bar.smoothSlider.value);
        bar.UpdateHP(50, 120, new DamageInfo { burn = true, freeze = true });
        Assert.Equal(new Color(1, 0.5f, 0), bar.sslImage.color);
    }
}
