/*
 * Shared helpers: fading CanvasGroups with DOTween, running actions later by coroutine, picking a
 * random list element, and finding the layer nearest a height.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// Interactivity switches at once while alpha fades; killing tweens on the group first keeps an
    /// older fade from overriding this one.
    /// </summary>
    public static void Group(this CanvasGroup group, bool show, float time = 0.2f, Action done = null)
    {
        group.interactable = show;
        group.blocksRaycasts = show;
        group.DOKill();
        group.DOFade(show ? 1 : 0, time).OnComplete(() => done?.Invoke());
    }

    public static void DOAfter(this MonoBehaviour mono, Action action, float delay)
    {
        mono.StartCoroutine(After(action, new WaitForSeconds(delay)));
    }

    public static void DOAfterOneFrame(this MonoBehaviour mono, Action action)
    {
        // Yielding null resumes after one frame.
        mono.StartCoroutine(After(action, null));
    }

    static IEnumerator After(Action action, object wait)
    {
        yield return wait;
        action();
    }

    public static T GetItem<T>(this List<T> list) => list[UnityEngine.Random.Range(0, list.Count)];

    public static GeneratedTiles GetClosest(this List<GeneratedTiles> layers, float height)
    {
        return layers.OrderBy(x => Mathf.Abs(x.height - height)).First();
    }
}
