/*
 * Displays one inventory slot's sprite and amount, and caches its child components on the first
 * update. Click and hover events are forwarded to callbacks that can be assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

public class ItemSlotScript : MonoBehaviour
{
    ItemSlot item = null;
    Image itemImage;
    TextMeshProUGUI amount;

    bool init;


    static Sprite empty;
    static bool sInit;
    static void SInit()
    {
        empty = Resources.Load<Sprite>("Empty");
        sInit = true;
    }

    void Init()
    {
        itemImage = GetComponentsInChildren<Image>()[1];
        amount = GetComponentInChildren<TextMeshProUGUI>();
        init = true;
        if (!sInit) SInit();

        // init is already true at this point, so the nested UpdateSlot does not run Init again.
        UpdateSlot(item);
    }

    public void UpdateSlot(ItemSlot slot)
    {
        if (!init) Init();
        if (slot == null)
        {
            // A null slot becomes a placeholder with amount -1, which shows the empty sprite and
            // blank amount text.
            slot = new ItemSlot(null, -1);
        }

        itemImage.sprite = slot.item?.sprite;
        if (slot.item == null) itemImage.sprite = empty;

        string a = slot.amount.ToString();
        if (slot.amount == -1) a = "";
        amount.text = a;

        item = slot;
    }

    public Action click, hover, stophover;
    public void Click()
    {
        click?.Invoke();
    }
    public void Hover()
    {
        hover?.Invoke();
    }
    public void StopHover()
    {
        stophover?.Invoke();
    }
}
