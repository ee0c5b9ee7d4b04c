// Stand-in for Unity Netcode for GameObjects whose network is this one process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Unity.Netcode
{
    // an RPC runs where it is called
    public class ServerRpcAttribute : Attribute
    {
    }

    public class NetworkVariable<T>
    {
        public T Value;
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool IsLocalPlayer;

        public virtual void OnNetworkSpawn()
        {
        }
    }

    public class NetworkTransport
    {
    }

    public class NetworkConfig
    {
        public byte[] ConnectionData;
        public NetworkTransport NetworkTransport = new NetworkTransport();
        public Func<GameObject> PlayerPrefab;
    }

    public class NetworkManager : MonoBehaviour
    {
        public delegate void ConnectionApprovedDelegate(bool approved, uint? playerPrefabHash, bool createPlayerObject, Vector3 position, Quaternion rotation);

        public static NetworkManager Singleton, Server;
        static ulong nextClientId;
        public bool IsServer, IsClient;
        public bool IsHost => IsServer && IsClient;
        public NetworkConfig NetworkConfig = new NetworkConfig();
        public List<GameObject> Players = new List<GameObject>();
        public event Action<byte[], ulong, ConnectionApprovedDelegate> ConnectionApprovalCallback;

        public void StartServer()
        {
            IsServer = true;
            Server = this;
        }

        public void StartHost()
        {
            StartServer();
            StartClient();
        }

        public void StartClient()
        {
            // Connection happens inside this one process: the client calls the server's approval
            // callback directly, and nothing happens when no server has started, unlike Netcode,
            // which connects through NetworkTransport.
            Server?.ConnectionApprovalCallback(NetworkConfig.ConnectionData, nextClientId++, Approved);
        }

        void Approved(bool approved, uint? playerPrefabHash, bool createPlayerObject, Vector3 position, Quaternion rotation)
        {
            IsClient = approved;
            if (approved && createPlayerObject)
            {
                NetworkBehaviour owner = Spawn(position, rotation, true);
                if (Server != this)
                {
                    NetworkBehaviour copy = Server.Spawn(position, rotation, false);
                    // The server's copy is given the owner's own NetworkVariable objects, so it
                    // sees every value the owner later writes; Netcode sends those values over the
                    // network instead.
                    foreach (FieldInfo field in owner.GetType().GetFields().Where(f => f.FieldType.Name == typeof(NetworkVariable<>).Name))
                    {
                        field.SetValue(copy, field.GetValue(owner));
                    }
                }
            }
        }

        NetworkBehaviour Spawn(Vector3 position, Quaternion rotation, bool isLocalPlayer)
        {
            GameObject player = NetworkConfig.PlayerPrefab();
            player.transform.position = position;
            player.transform.rotation = rotation;
            Players.Add(player);
            NetworkBehaviour behaviour = player.GetComponent<NetworkBehaviour>();
            behaviour.IsLocalPlayer = isLocalPlayer;
            behaviour.OnNetworkSpawn();
            return behaviour;
        }
    }
}
