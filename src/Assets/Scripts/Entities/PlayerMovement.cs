/*
 * Moves the player: OnSpawn teleports it, VoidPortalMenu closing clears inVoid, and GOTO glides it
 * to a target over time seconds in a coroutine, then calls arrived.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public bool inVoid;

    /// <summary>
    /// Static events hold on to their handlers, so each subscription made here is undone in
    /// OnDestroy.
    /// </summary>
    void Awake()
    {
        Player.OnSpawn += MoveTo;
        VoidPortalMenu.OnClose += LeaveVoid;
    }

    void OnDestroy()
    {
        Player.OnSpawn -= MoveTo;
        VoidPortalMenu.OnClose -= LeaveVoid;
    }

    void MoveTo(Vector2 position) => transform.position = position;

    void LeaveVoid() => inVoid = false;

    public void GOTO(Vector2 target, float time, Action arrived, string animation)
    {
        StartCoroutine(Go(target, time, arrived));
    }

    IEnumerator Go(Vector2 target, float time, Action arrived)
    {
        Vector2 start = transform.position;
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            transform.position = Vector2.Lerp(start, target, t / time);
            yield return null;
        }
        // Snaps exactly to target, as the loop stops before t/time reaches 1.
        transform.position = target;
        arrived?.Invoke();
    }
}
