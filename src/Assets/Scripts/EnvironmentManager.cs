/*
 * Shows or hides the EntityDisabler objects placed directly under this manager according to how
 * far each one is from the player. Init runs once Player.OnInitialized fires, because it needs the
 * player's transform. It then collects the EntityDisabler components and starts the Check
 * coroutine. Check walks the list one entity at a time, spacing the checks so that one full pass
 * is spread over about half a second. Entities that have been destroyed are dropped from the list
 * after each pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntityDisabler : MonoBehaviour
{
    /// <summary>
    /// The transform's position is converted to a Vector2, so z is dropped and distances are
    /// measured in the XY plane.
    /// </summary>
    public Vector2 position
    {
        get
        {
            return transform.position;
        }
    }

    /// <summary>
    /// Starts true to match an object that begins active, so the first Set(true) does nothing.
    /// </summary>
    bool set = true;
    public void Set(bool a)
    {
        // SetActive is only called when the requested state differs from the cached one.
        if (set == a)
            return;

        set = a;
        gameObject.SetActive(set);
    }
}

public class EnvironmentManager : MonoBehaviour
{
    Transform t;
    /// <summary>
    /// Distance in world units beyond which an entity is deactivated.
    /// </summary>
    const float MAX_DIST = 30;

    List<EntityDisabler> entities;
    List<EntityDisabler> remove;

    void Start() => Player.OnInitialized += OnPlayer;
    void OnDestroy() => Player.OnInitialized -= OnPlayer;
    void OnPlayer(Player player) => Init();

    public void Init()
    {
        t = Player.Instance.transform;
        entities = new List<EntityDisabler>();
        remove = new List<EntityDisabler>();

        // Only direct children are scanned; deeper descendants are not collected.
        for (int i = 0; i < transform.childCount; i++)
            if (transform.GetChild(i).TryGetComponent(out EntityDisabler ED))
                entities.Add(ED);

        StartCoroutine(Check());
    }

    IEnumerator Check()
    {
        float cycletime = 0.5f;
        /*
        entity count = X
        cycletime = Y
        
        Y / X + 1
        */

        int entitycount = entities.Count;
        // Example: with 4 entities, 0.5 / 5 = 0.1 s between checks, so each pass waits 0.4 s in
        // total.
        float timeperiteration = cycletime / (entitycount + 1); // time between each iteration is cycletime divided by how many iterations

        while (true)
        {
            foreach (var x in entities)
            {
                // A destroyed Unity object compares equal to null, so this catches entities
                // destroyed since Init.
                if (x == null)
                {
                    remove.Add(x);
                    continue;
                }

                float dist = Vector2.Distance(x.position, t.position);

                if (dist > MAX_DIST)
                    x.Set(false);
                else
                    x.Set(true);

                // Realtime waits keep the checks running when Time.timeScale is 0.
                yield return new WaitForSecondsRealtime(timeperiteration);
            }

            if (remove.Count != 0) // update the time between each completion as some entities may determine invalid
            {
                entitycount = entities.Count;
                timeperiteration = cycletime / (entitycount + 1);
            }
            remove.ForEach(x => entities.Remove(x));

            remove.Clear();

            // With an empty list the foreach never yields, so without this wait the endless loop
            // would never hand control back and the frame would hang.
            if (entities.Count == 0) // if nothing to calculate, cycle til there is entities
                yield return new WaitForSecondsRealtime(timeperiteration);
        }
    }
}
