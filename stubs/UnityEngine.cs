// Stand-in for the Unity engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator -(Vector3 v) => v * -1f;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
        }
    }

    public enum Space { Self }
    public enum KeyCode { W, A, S, D, Space, Mouse0, Escape }
    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public static class Input
    {
        public static string[] words;
        public static bool GetKey(KeyCode key) => words.Contains(key.ToString());
        /// <summary>
        /// A key in the typed line counts as going down on every frame it appears, unlike Unity,
        /// where GetKeyDown is true only on the frame the key is first pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => GetKey(key);

        public static float GetAxis(string axisName)
        {
            string word = words.FirstOrDefault(w => w.StartsWith(axisName.Replace(" ", "") + "="));
            return word == null ? 0f : float.Parse(word.Split('=')[1]);
        }
    }

    public static class GUILayout
    {
        public static List<string> drawn = new List<string>();
        public static void BeginArea(Rect screenRect) => drawn.Clear();
        public static void Label(string text) => drawn.Add(text);
        public static void EndArea()
        {
        }

        public static bool Button(string text)
        {
            drawn.Add("[" + text + "]");
            return Input.words.Contains(text);
        }
    }

    public static class Random
    {
        public static int Range(int min, int max) => new System.Random().Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime = 0.1f;
    }

    public static class Physics
    {
        /// <summary>
        /// Hits only when a downward ray of this length reaches the plane at height zero; Unity
        /// tests the ray against the scene's colliders instead.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => origin.y <= -direction.y * maxDistance;
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Transform : Component
    {
        public Vector3 position, localEulerAngles;
        /// <summary>
        /// Always straight up whatever the rotation, unlike Unity, where up turns with the
        /// transform.
        /// </summary>
        public Vector3 up => new Vector3(0f, 1f, 0f);
        public Quaternion rotation
        {
            get => Quaternion.Euler(localEulerAngles);
            set => localEulerAngles = value.eulerAngles;
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Vector3 e = localEulerAngles + eulers;
            localEulerAngles = new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));
        }

        static float Wrap(float angle) => (angle % 360f + 360f) % 360f;

        public Vector3 TransformDirection(Vector3 direction) => Turn(direction, localEulerAngles.y);
        public Vector3 InverseTransformDirection(Vector3 direction) => Turn(direction, -localEulerAngles.y);

        static Vector3 Turn(Vector3 d, float degrees)
        {
            float r = degrees * MathF.PI / 180f;
            return new Vector3(d.x * MathF.Cos(r) + d.z * MathF.Sin(r), d.y, d.z * MathF.Cos(r) - d.x * MathF.Sin(r));
        }
    }

    public class GameObject
    {
        public Transform transform;
        public bool activeSelf = true;
        List<Component> components = new List<Component>();

        public GameObject()
        {
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) => activeSelf = value;

        public void SendMessage(string methodName)
        {
            foreach (Component component in components)
            {
                component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            }
        }
    }
}
