/*
 * Shows total XP as "N xp" and a signed change: Add(5) shows "+5 xp", Add(-3) "-3 xp", Add(0) "0
 * xp".
 */
using TMPro;
using UnityEngine;

public class XPDisplay : MonoBehaviour
{
    public static XPDisplay Instance;
    public TextMeshProUGUI text;
    public TextMeshProUGUI change;

    void Awake() => Instance = this;

    public void UpdateText(int old, int xp)
    {
        text.text = $"{xp} xp";
    }

    public void Add(int delta)
    {
        change.text = $"{delta:+#;-#;0} xp";
    }
}
