/*
 * Lets the player queue stat level increases and pay for them with XP. Each row holds a reference
 * to the live Stat from Inventory.Stats plus a pending increase. Change adjusts the pending value
 * after checking limits and cost, and UpdateSlots redraws all text and button states. Apply adds
 * the pending increases to the stats and deducts the cost. Each step of the total level costs
 * GetXP of the level being left.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LevelingMenu : VoidMenu
{
    [Header("Defaults")]
    public GameObject defaultStat;

    [Header("References")]
    public Transform statParent;
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI xpText;

    // Data
    List<StatObject> statObjects = new List<StatObject>();
    List<Stat> statList;

    const int MAX_STAT_LVL = 99;

    public override void OnOpen()
    {
        // Delete Stat objects
        statObjects.ForEach(x => Destroy(x?.obj));
        statObjects.Clear();

        // Load stats from inventory
        statList = Inventory.Stats;
        int x = 0;
        foreach (var s in statList)
        {
            // Captures a fixed index for the button callbacks.
            int i = x;
            var o = Instantiate(defaultStat, statParent);
            var statObj = new StatObject(o) { statistic = s };
            statObj.plus.onClick.AddListener(() => Change(i, 1));
            statObj.minus.onClick.AddListener(() => Change(i, -1));
            statObjects.Add(statObj);
            x++;
        }

        UpdateSlots();

    }

    void UpdateSlots()
    {
        int currentTotal = 0;
        int newTotal = 0;

        foreach (var s in statObjects)
        {
            int lvl = s.statistic.Level;

            s.tmp.text = $"{s.statistic.Name}<pos=50%><size=87%>{lvl} -> <color={GetCol(lvl, lvl + s.increase)}>{lvl + s.increase}";

            currentTotal += lvl;
            newTotal += lvl + s.increase;

            var flInc = s.statistic.Level + s.increase - 1;
            // Minus is enabled only while the pending increase is at least one, so levels already
            // bought cannot be lowered.
            s.minus.interactable = flInc >= 0 && flInc >= s.statistic.Level;
            s.plus.interactable = flInc < MAX_STAT_LVL;
        }

        levelText.text = $"Level<pos=50%><size=87%>{currentTotal} -> <color={GetCol(currentTotal, newTotal)}>{newTotal}";

        int totalXp = GetTotalXp(currentTotal, newTotal);
        // The cost of the next single level after the pending total.
        int newXp = GetXP(GetTotalNewLVL() );

        // The remaining amount turns red when it is below the next level's cost.
        xpText.text = $"Cost<pos=50%><size=87%><color={GetCol(newXp, Inventory.XP - totalXp)}>{Inventory.XP - totalXp} xp / {newXp} xp</color>\n" +
            $"<size=100%>Total Cost<pos=50%><size=87%>{Inventory.XP} xp / {totalXp} xp";
    }

    int GetTotalLVL()
    {
        int i = 0;
        foreach (var s in statObjects)
            i += s.statistic.Level;
        return i;
    }

    int GetTotalNewLVL()
    {
        int i = 0;
        foreach (var s in statObjects)
            i += s.statistic.Level + s.increase;
        return i;
    }

    int GetXP(int Lvl)
    {
        // Levels 0 and 1 each cost 1. Level 10 costs floor(0.02 × 10 × 91^1.3 × 0.1 + 1) =
        // floor(8.04) = 8.
        return Mathf.FloorToInt((0.02f * Lvl * Mathf.Pow(Lvl + 81, 1.3f) * 0.1f) + 1);
    }

    int GetTotalXp(int start, int level)
    {
        int i = 0;
        // Sums the cost of each level from start up to level minus one. Raising a total of 10 to
        // 11 therefore costs GetXP(10), which is 8.
        for (int z = start; z < level; z++)
            i += GetXP(z);
        return i;
    }

    void Change(int i, int inc)
    {
        var s = statObjects[i];
        int newLvl = s.statistic.Level + s.increase + inc;
        // A rejected change still redraws, so the buttons reflect the current limits.
        if (!(newLvl >= 0 && newLvl >= s.statistic.Level) || newLvl > MAX_STAT_LVL)
        {
            UpdateSlots();
            return;
        }

        // The cost of the new total is checked before the increase is stored.
        if (GetTotalXp(GetTotalLVL(), GetTotalNewLVL() + inc) > Inventory.XP)
        {
            UpdateSlots();
            return;
        }

        s.increase += inc;

        UpdateSlots();
    }

    public void Apply()
    {
        // Nothing is applied when the queued levels cost more than the current XP.
        int totalXp = GetTotalXp(GetTotalLVL(), GetTotalNewLVL());

        if (totalXp > Inventory.XP)
            return;

        foreach (var s in statObjects)
        {
            // Looks the stat up by name in the list the rows were built from. The pending increase
            // is then cleared, so the next redraw shows no change.
            var l = statList.Find(x => x.Name == s.statistic.Name);
            l.Level += s.increase;
            s.increase = 0;
        }

        Inventory.Stats = statList;
        Inventory.XP -= totalXp;

        Inventory.UpdateStats?.Invoke();

        UpdateSlots();
    }

    string GetCol(int one, int two)
    {
        string r = "red";
        string g = "#00D1FF";
        string w = "white";
        if(one == two) return w;
        // Equal values show white, a decrease red and an increase cyan.
        return one > two ? r : g;
    }
}

class StatObject
{
    public GameObject obj;
    public TextMeshProUGUI tmp;
    public Button plus;
    public Button minus;
    public Stat statistic;

    public int increase;

    /// <summary>
    /// Expects the row prefab to hold at least two Buttons: the first found is plus and the second
    /// is minus.
    /// </summary>
    public StatObject(GameObject o)
    {
        obj = o;
        tmp = obj.GetComponentInChildren<TextMeshProUGUI>();
        Button[] b = obj.GetComponentsInChildren<Button>();
        plus = b[0];
        minus = b[1];
    }
}
