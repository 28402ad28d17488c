/*
 * Caches its movement and health components in Awake; Spawned makes it the static Instance and
 * raises OnInitialized. PlayerMovement listens on OnSpawn to be moved.
 */
using System;
using Fusion;
using UnityEngine;

public class Player : NetworkBehaviour
{
    public static Player Instance;
    public static Action<Player> OnInitialized;
    public static Action<Vector2> OnSpawn;

    public PlayerMovement Movement { get; private set; }
    public Health Health { get; private set; }

    void Awake()
    {
        Movement = GetComponent<PlayerMovement>();
        Health = GetComponent<Health>();
    }

    public override void Spawned()
    {
        Instance = this;
        OnInitialized?.Invoke(this);
    }
}
