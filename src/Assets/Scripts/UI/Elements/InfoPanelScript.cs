/*
 * Tooltip panel that shows an item's name and description. It is shown or hidden through its
 * CanvasGroup and can be moved to a screen position. Show and SetPos rely on the components cached
 * in Start.
 */
using TMPro;
using UnityEngine;

public class InfoPanelScript : MonoBehaviour
{
    private CanvasGroup group;
    private RectTransform rect;

    public TextMeshProUGUI title, desc;

    void Start()
    {
        group = GetComponent<CanvasGroup>();
        rect = GetComponent<RectTransform>();
    }

    public void UpdateItem(ItemObj item)
    {
        title.text = item.name;
        desc.text = item.description;
    }

    public void Show(bool a)
    {
        group.Group(a);
    }

    public void SetPos(Vector2 pos)
    {
        rect.position = pos;
    }
}
