/*
 * Shows a small on-screen menu that starts the local Netcode session as host, client or server,
 * then shows the transport and mode once it is running. Host and server attach ApprovalCheck
 * before starting. Each incoming connection is then approved in ApprovalCheck. It gets a player
 * object only when its connection payload matches the shared string, and it is placed at one of
 * two fixed spawn points picked at random.
 */
using Unity.Netcode;
using UnityEngine;
using System.Text;
using Random = UnityEngine.Random;

namespace Dual
{
    public class DualManager : MonoBehaviour
    {
        /// <summary>
        /// Fixed world positions read by ApprovalCheck, and one of them is chosen for each approved
        /// connection.
        /// </summary>
        static Vector3 spawn0 = new Vector3(-51.5f, 25f, 2.5f);
        static Vector3 spawn1 = new Vector3(70f, 1.7f, -75.7f);
        //basic test UI to see connections working
        void OnGUI()
        {
            GUILayout.BeginArea(new Rect(10, 10, 300, 300));
            if (!NetworkManager.Singleton.IsClient && !NetworkManager.Singleton.IsServer)
            {
                StartButtons();
            }
            else
            {
                StatusLabels();
                SubmitNewPosition();
            }

            GUILayout.EndArea();
        }

        //start a Host, Server, or Client
        static void StartButtons()
        {
            if (GUILayout.Button("Host"))
            {
                // Sets the same payload that ApprovalCheck compares against, and the callback is
                // attached before StartHost so it is registered when connections begin.
                NetworkManager.Singleton.NetworkConfig.ConnectionData = Encoding.ASCII.GetBytes("test");
                NetworkManager.Singleton.ConnectionApprovalCallback += ApprovalCheck;
                NetworkManager.Singleton.StartHost();
            }

            if (GUILayout.Button("Client"))
            {
                NetworkManager.Singleton.NetworkConfig.ConnectionData = Encoding.ASCII.GetBytes("test");
                NetworkManager.Singleton.StartClient();
            }

            if (GUILayout.Button("Server"))
            {
                NetworkManager.Singleton.ConnectionApprovalCallback += ApprovalCheck;
                NetworkManager.Singleton.StartServer();
            }
        }

        static void ApprovalCheck(byte[] connectionData, ulong clientId, NetworkManager.ConnectionApprovedDelegate callback)
        {
            bool isPlayer = false;
            // Connections with any other payload, including an empty one, are still approved but
            // get no player object.
            if (Encoding.ASCII.GetString(connectionData) == "test")
            {
                isPlayer = true;
            }
            bool approve = true;
            // A null hash leaves the choice of player prefab to the NetworkManager's default.
            uint? playerPrefabHash = null;
            // The integer overload excludes its upper bound, so this yields 0 or 1 and one of the
            // two branches always assigns a spawn point.
            int spawnselect = Random.Range(0, 2);
            Vector3 spawnPoint = Vector3.zero;
            if (spawnselect == 0)
            {
                spawnPoint = spawn0;
            }
            else if (spawnselect == 1) {
                spawnPoint = spawn1;
            }
            Vector3 spawnRot = Vector3.zero;

            callback(approve, playerPrefabHash, isPlayer, spawnPoint, Quaternion.Euler(spawnRot));
        }

        //displays the current connectivity status on screen
        static void StatusLabels()
        {
            // Host is tested first because a host also reports IsServer as true.
            string mode = NetworkManager.Singleton.IsHost ? "Host" : NetworkManager.Singleton.IsServer ? "Server" : "Client";

            GUILayout.Label("Transport: " + NetworkManager.Singleton.NetworkConfig.NetworkTransport.GetType().Name);
            GUILayout.Label("Mode: " + mode);
        }

        static void SubmitNewPosition()
        {
        }
    }
}
