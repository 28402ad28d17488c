/*
 * Asset data for an item: its sprite, description text and numeric category.
 */
using UnityEngine;

public class ItemObj : ScriptableObject
{
    public Sprite sprite;
    public string description;
    public int category;
}
