/*
 * Starts a Photon Fusion session for the current scene, either as a shared online room or as a
 * single-player game. Start waits a short delay and then reads LoadingManager.PLAYING_ONLINE.
 * StartGame creates the NetworkRunner, registers this object for its callbacks and loads the
 * WorldLoading scene additively. After another delay it reports progress through
 * WorldLoadingManager and calls Host or OfflineHost. When a player joins, the runner callbacks
 * spawn the player's network object, plus the game manager for the first player. The spawned
 * objects are tracked per player so they can be despawned when that player leaves.
 */
using Fusion;
using Fusion.Sockets;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStarter : MonoBehaviour, INetworkRunnerCallbacks
{
    public static GameStarter Instance { get; private set; }

    public bool Online;
    [HideInInspector] public NetworkRunner runner;

    private bool spawned;
    [SerializeField] private NetworkPrefabRef networkPlayerPrefab;
    [SerializeField] private NetworkPrefabRef networkGameManager;

    Dictionary<PlayerRef, NetworkObject> _spawnedCharacters = new Dictionary<PlayerRef, NetworkObject>();

    private void Awake()
    {
        // The newest GameStarter wins: any existing instance's whole GameObject is destroyed
        // before this one takes its place.
        if (Instance != null) Destroy(Instance.gameObject);

        Instance = this;

        
    }

    private void Start()
    {
        // Connection is deferred by the 0.1 delay passed to DOAfter, and Online is read only then.
        this.DOAfter(() =>
        {
            Online = LoadingManager.PLAYING_ONLINE;
             StartGame();
        }, 0.1f);
    }

    void StartGame()
    {
        runner = gameObject.AddComponent<NetworkRunner>();
        // ProvideInput lets this runner feed local input into the simulation.
        runner.ProvideInput = true;
        runner.AddCallbacks(this);
        // Additive loading keeps the current scene, whose build index is later passed to
        // StartGame, as the active scene.
        SceneManager.LoadScene("WorldLoading", LoadSceneMode.Additive);
        // LoadScene finishes on a later frame, so the WorldLoadingManager is looked up after a
        // delay rather than right away.
        this.DOAfter(() =>
        {
            var s = FindObjectOfType<WorldLoadingManager>();

            WorldLoadingManager.instance = s;

            s.SetText("Connecting to the server...");

            if (Online)
            {
                Host();
            }
            else // offline
            {
                OfflineHost();
            }
        }, 0.1f);
    }

    /// <summary>
    /// The interface requires these callbacks, and the ones up to OnSceneLoadStart are left empty.
    /// </summary>
    public void OnInput(NetworkRunner runner, NetworkInput input)
    {
    }

    public void OnInputMissing(NetworkRunner runner, PlayerRef player, NetworkInput input)
    {
    }

    public void OnShutdown(NetworkRunner runner, ShutdownReason shutdownReason)
    {
    }

    public void OnConnectedToServer(NetworkRunner runner)
    {
    }

    public void OnDisconnectedFromServer(NetworkRunner runner)
    {
    }

    public void OnConnectRequest(NetworkRunner runner, NetworkRunnerCallbackArgs.ConnectRequest request, byte[] token)
    {
    }

    public void OnConnectFailed(NetworkRunner runner, Fusion.Sockets.NetAddress remoteAddress, NetConnectFailedReason reason)
    {
    }

    public void OnUserSimulationMessage(NetworkRunner runner, SimulationMessagePtr message)
    {
    }

    public void OnSessionListUpdated(NetworkRunner runner, List<SessionInfo> sessionList)
    {
    }

    public void OnCustomAuthenticationResponse(NetworkRunner runner, Dictionary<string, object> data)
    {
    }

    public void OnHostMigration(NetworkRunner runner, HostMigrationToken hostMigrationToken)
    {
    }

    public void OnReliableDataReceived(NetworkRunner runner, PlayerRef player, ArraySegment<byte> data)
    {
    }

    public void OnSceneLoadDone(NetworkRunner runner)
    {
    }

    public void OnSceneLoadStart(NetworkRunner runner)
    {
    }

    public void OnPlayerJoined(NetworkRunner runner, PlayerRef player) // player joined
    {
        // This instance spawns at most one character; later join callbacks are ignored once one
        // has been spawned.
        if (spawned) return;

        // If this is the only active player, this is treated as the first join and the shared game
        // manager object is created.
        if (runner.ActivePlayers.Count() == 1)
        {
            runner.Spawn(networkGameManager, Vector2.zero, Quaternion.identity);
        }

        spawned = true;
        // Passing the player as the last argument gives that player input authority over the
        // spawned character.
        NetworkObject spawnedCharacter = runner.Spawn(networkPlayerPrefab, Vector2.zero, Quaternion.identity, player);
        runner.SetPlayerObject(player, spawnedCharacter);
        // Add throws if the player is already a key.
        _spawnedCharacters.Add(player, spawnedCharacter);
    }

    public void OnPlayerLeft(NetworkRunner runner, PlayerRef player)
    {
        // Players with no recorded character are ignored.
        if (_spawnedCharacters.TryGetValue(player, out NetworkObject networkObject))
        {
            runner.Despawn(networkObject);
            _spawnedCharacters.Remove(player);
        }
    }

    async void Host()
    {
        await runner.StartGame(new StartGameArgs()
        {
            GameMode = GameMode.Shared,
            SessionName = $"{SceneInformation.instance.world.name}TestRoom",
            Scene = (SceneRef)SceneManager.GetActiveScene().buildIndex,
            SceneManager = gameObject.AddComponent<NetworkSceneManagerDefault>(),
        });
    }

    async void OfflineHost()
    {
        await runner.StartGame(new StartGameArgs()
        {
            GameMode = GameMode.Single,
            Scene = (SceneRef)SceneManager.GetActiveScene().buildIndex,
            SceneManager = gameObject.AddComponent<NetworkSceneManagerDefault>(),
            PlayerCount = 1,
        });
    }
}
