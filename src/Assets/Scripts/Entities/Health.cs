/*
 * Holds hit points; Start and HealToFull push hp and maxHp to HealthBarScript.Instance.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    public int hp = 100;
    public int maxHp = 100;

    void Start() => Show();

    public void HealToFull()
    {
        hp = maxHp;
        Show();
    }

    void Show() => HealthBarScript.Instance.UpdateHP(hp, maxHp);
}
