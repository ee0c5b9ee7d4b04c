// The engine's part: a window's scene, and a frame a typed line.
using System;
using System.Collections.Generic;
using Unity.Netcode;
using UnityEngine;

namespace Dual
{
    public class Program
    {
        /// <summary>
        /// One scene per window, keyed by the first word of a typed line; a window's scene is built
        /// on its first line and reused for later ones.
        /// </summary>
        Dictionary<string, GameObject> windows = new Dictionary<string, GameObject>();

        static void Main()
        {
            Program program = new Program();
            string line;
            // Each input line is one frame; ReadLine gives null at end of input, which ends the
            // loop.
            while ((line = Console.ReadLine()) != null)
            {
                Console.Write(program.Frame(line));
            }
        }

        static GameObject Scene()
        {
            GameObject scene = new GameObject();
            // PlayerPrefab is a factory here, so each spawn builds a new player whose camera and
            // look objects are empty GameObjects.
            scene.AddComponent<NetworkManager>().NetworkConfig.PlayerPrefab = () =>
            {
                GameObject player = new GameObject();
                player.AddComponent<Rigidbody>();
                PlayerController controller = player.AddComponent<PlayerController>();
                controller.thisCam = new GameObject();
                controller.playerObjects = new GameObject();
                controller.moveSpeed = 5f;
                controller.mouseSensitivity = 1f;
                controller.jumpRayDistance = 0.2f;
                controller.jumpSpeed = 8f;
                controller.gravity = 10f;
                return player;
            };
            scene.AddComponent<DualManager>();
            return scene;
        }

        public string Frame(string line)
        {
            // Input answers key and axis queries from these words, so the whole line is this
            // frame's input.
            Input.words = line.Split(' ');
            if (!windows.TryGetValue(Input.words[0], out GameObject scene))
            {
                scene = windows[Input.words[0]] = Scene();
            }
            // Singleton must point at this window's manager before OnGUI and Update run, since all
            // windows share the one static field.
            NetworkManager.Singleton = scene.GetComponent<NetworkManager>();
            scene.SendMessage("OnGUI");
            string shown = line + ": " + string.Join(" ", GUILayout.drawn);
            foreach (GameObject player in NetworkManager.Singleton.Players)
            {
                player.SendMessage("Update");
                Rigidbody body = player.GetComponent<Rigidbody>();
                // One Euler step: a vertical speed of 8 at deltaTime 0.1 lifts the player by 0.8.
                player.transform.position += body.velocity * Time.deltaTime;
                // Ground is at height zero: a player below it is set back onto it with its
                // vertical speed cleared.
                if (player.transform.position.y < 0f)
                {
                    player.transform.position.y = body.velocity.y = 0f;
                }
                PlayerController controller = player.GetComponent<PlayerController>();
                shown += $"\n  {(controller.IsLocalPlayer ? "own" : "other")} {player.transform.position} body {player.transform.localEulerAngles.y} look {controller.playerObjects.transform.localEulerAngles.z} camera {controller.thisCam.activeSelf}";
            }
            return shown + "\n  cursor " + Cursor.lockState + "\n";
        }
    }
}
