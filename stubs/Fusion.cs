// Stand-in for Photon Fusion (Fusion, Fusion.Sockets): the runner plays the server's part on this machine.
// One local player joins; Spawn instantiates prefabs; [Networked(OnChanged)] properties are watched each tick.
// Photon's cloud, sessions and other players are not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;

namespace Fusion
{
    public class NetworkBehaviour : MonoBehaviour { public virtual void Spawned() { } }
    public class NetworkObject : MonoBehaviour { }
    public class NetworkSceneManagerDefault : MonoBehaviour { }
    public struct NetworkPrefabRef { public NetworkObject prefab; }
    public record struct PlayerRef(int id);
    public struct SceneRef { public int index; public static explicit operator SceneRef(int index) => new() { index = index }; }
    public enum GameMode { Single, Shared }
    public enum ShutdownReason { }
    public enum RpcSources { All }
    public enum RpcTargets { All }
    public struct NetworkInput { }
    public struct SimulationMessagePtr { }
    public class SessionInfo { public string Name; }
    public class HostMigrationToken { }
    public class NetworkRunnerCallbackArgs { public class ConnectRequest { } }
    public class NetworkedAttribute : Attribute { public string OnChanged; }
    /// <summary>
    /// The attribute does nothing in this stub, so an Rpc method runs only as a local call, whereas
    /// Fusion sends it to its targets.
    /// </summary>
    public class RpcAttribute : Attribute { public RpcAttribute(RpcSources sources, RpcTargets targets) { } }
    public class Changed<T> where T : NetworkBehaviour { public T Behaviour; public Changed(T behaviour) => Behaviour = behaviour; }
    public interface INetworkRunnerCallbacks { void OnPlayerJoined(NetworkRunner runner, PlayerRef player); }

    public class StartGameArgs
    {
        public GameMode GameMode;
        public string SessionName;
        public SceneRef Scene;
        public NetworkSceneManagerDefault SceneManager;
        public int PlayerCount;
    }

    public class NetworkRunner : MonoBehaviour
    {
        public bool ProvideInput;
        public GameMode GameMode { get; private set; }
        public SessionInfo SessionInfo { get; private set; }
        List<INetworkRunnerCallbacks> callbacks = new();
        List<PlayerRef> players = new();
        Dictionary<PlayerRef, NetworkObject> playerObjects = new();
        Dictionary<(NetworkBehaviour, PropertyInfo), object> networked = new();

        public IEnumerable<PlayerRef> ActivePlayers => players;
        public void AddCallbacks(INetworkRunnerCallbacks callback) => callbacks.Add(callback);
        public void SetPlayerObject(PlayerRef player, NetworkObject obj) => playerObjects[player] = obj;
        public void Despawn(NetworkObject obj) => Destroy(obj.gameObject);

        /// <summary>
        /// Completes at once and ignores Scene, SceneManager and PlayerCount, unlike Fusion, which
        /// connects and loads the given scene asynchronously.
        /// </summary>
        public Task StartGame(StartGameArgs args)
        {
            GameMode = args.GameMode;
            SessionInfo = new SessionInfo { Name = args.SessionName };
            var player = new PlayerRef(players.Count + 1);
            players.Add(player);
            callbacks.ForEach(c => c.OnPlayerJoined(this, player));
            return Task.CompletedTask;
        }

        /// <summary>
        /// rotation and inputAuthority are ignored in this stub, though Fusion applies both to the
        /// spawned object.
        /// </summary>
        public NetworkObject Spawn(NetworkPrefabRef prefab, Vector3 position, Quaternion rotation, PlayerRef? inputAuthority = null)
        {
            var obj = Instantiate(prefab.prefab);
            obj.transform.position = position;
            foreach (var b in obj.GetComponentsInChildren<NetworkBehaviour>()) b.Spawned();
            return obj;
        }

        // Calls the OnChanged method of each [Networked] property that changed since the last tick, even on inactive objects.
        void Update()
        {
            foreach (var b in Engine.all.Where(g => !g.transform.root.gameObject.prefab).SelectMany(g => g.components).OfType<NetworkBehaviour>().ToList())
                foreach (var p in b.GetType().GetProperties())
                    if (p.GetCustomAttribute<NetworkedAttribute>()?.OnChanged is string onChanged)
                    {
                        var value = p.GetValue(b);
                        if (networked.TryGetValue((b, p), out var old) && !Equals(old, value))
                            b.GetType().GetMethod(onChanged, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                                .Invoke(null, new[] { Activator.CreateInstance(typeof(Changed<>).MakeGenericType(b.GetType()), b) });
                        networked[(b, p)] = value;
                    }
        }
    }
}

namespace Fusion.Sockets
{
    public struct NetAddress { }
    public enum NetConnectFailedReason { }
}
