// Stand-in for Unity's UNET networking (UnityEngine.Networking), in-process: the server and the local
// client share one world, as in the engine's host mode. No remote server can be reached here.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class SyncVarAttribute : Attribute { }
    public class ServerAttribute : Attribute { }
    public class ServerCallbackAttribute : Attribute { }
    public struct NetworkHash128 { }
    public class NetworkConnection { }

    public struct NetworkInstanceId
    {
        public NetworkInstanceId(uint value) => Value = value;
        public uint Value { get; }
    }

    public class NetworkIdentity : MonoBehaviour
    {
        public NetworkInstanceId netId { get; internal set; }
        public bool isServer { get; internal set; }
        public bool isClient => isServer && NetworkServer.localClient != null;
        public bool isLocalPlayer { get; internal set; }
        // The owning client: the player's connection for its player object and the objects it has authority over.
        public NetworkConnection connectionToClient { get; internal set; }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        NetworkIdentity identity => GetComponent<NetworkIdentity>();
        public bool isServer => identity.isServer;
        public bool isClient => identity.isClient;
        public bool isLocalPlayer => identity.isLocalPlayer;
        public NetworkInstanceId netId => identity.netId;
        public NetworkConnection connectionToClient => identity.connectionToClient;
        public virtual void OnStartServer() { }
        public virtual void OnStartClient() { }
        public virtual void OnStartAuthority() { }
        public virtual void OnStartLocalPlayer() { }
    }

    public static class NetworkServer
    {
        static uint lastId;
        static Dictionary<uint, GameObject> spawned = new Dictionary<uint, GameObject>();
        internal static NetworkConnection localClient;
        public static bool active { get; internal set; }

        internal static void Reset()
        {
            active = false;
            localClient = null;
            spawned.Clear();
        }

        public static void Spawn(GameObject obj) => Spawn(obj, null, false);
        public static bool SpawnWithClientAuthority(GameObject obj, NetworkConnection conn) { Spawn(obj, conn, false); return true; }
        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId) { Spawn(player, conn, true); return true; }

        // The new player object joins the connection; the old one stays the client's local player until it is destroyed.
        public static bool ReplacePlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            player.GetComponent<NetworkIdentity>().connectionToClient = conn;
            return true;
        }

        public static void Destroy(GameObject obj) => Object.Destroy(obj);
        public static GameObject FindLocalObject(NetworkInstanceId netId) => spawned.TryGetValue(netId.Value, out GameObject go) ? go : null;

        // The next netId, OnStartServer, then with a local client OnStartClient, and where it owns the object
        // OnStartAuthority and, for its player, OnStartLocalPlayer.
        static void Spawn(GameObject obj, NetworkConnection owner, bool player)
        {
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            identity.netId = new NetworkInstanceId(++lastId);
            identity.isServer = true;
            identity.connectionToClient = owner;
            spawned[lastId] = obj;
            NetworkBehaviour[] parts = obj.GetComponents<NetworkBehaviour>();
            foreach (NetworkBehaviour part in parts) part.OnStartServer();
            if (localClient == null) return;
            foreach (NetworkBehaviour part in parts) part.OnStartClient();
            if (owner != localClient) return;
            identity.isLocalPlayer = player;
            foreach (NetworkBehaviour part in parts)
            {
                part.OnStartAuthority();
                if (player) part.OnStartLocalPlayer();
            }
        }
    }

    public static class ClientScene
    {
        public static GameObject FindLocalObject(NetworkInstanceId netId) => NetworkServer.FindLocalObject(netId);
    }

    public class NetworkManager : MonoBehaviour
    {
        public GameObject playerPrefab;
        public string networkAddress = "localhost";
        public int networkPort = 7777;

        public bool StartServer()
        {
            NetworkServer.active = true;
            OnStartServer();
            return true;
        }

        // Runs the game's own server side in this process when none runs yet, then adds the local client's player.
        public void StartClient()
        {
            Debug.Log("connecting to " + networkAddress + ":" + networkPort);
            if (!NetworkServer.active) StartServer();
            NetworkServer.localClient = new NetworkConnection();
            OnServerAddPlayer(NetworkServer.localClient, 0);
        }

        public void StopClient()
        {
            NetworkServer.localClient = null;
            Debug.Log("disconnected");
        }

        public virtual void OnStartServer() { }
        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId) { }
    }
}
