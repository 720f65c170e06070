// A stand-in for the Unity engine, not the engine: values, time, input, logging and the application.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);

        public void Set(float newX, float newY)
        {
            x = newX;
            y = newY;
        }

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public record struct Vector3(float x, float y, float z = 0);

    public struct Quaternion
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeFieldAttribute : Attribute
    {
    }

    public static class Mathf
    {
        public static float Round(float f) => MathF.Round(f);

        // Halves go to the even number, as in Unity.
        public static int RoundToInt(float f) => (int)MathF.Round(f);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { ["Default"] = 0 };

        public static int NameToLayer(string layerName)
        {
            // In this stub, a name that is not defined gets the next free number and is kept;
            // Unity instead gives -1.
            return layers.TryGetValue(layerName, out int layer) ? layer : layers[layerName] = layers.Count;
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>
        /// In this stub this only sets a flag for the host, whereas Unity ends the player.
        /// </summary>
        public static void Quit()
        {
            Engine.Quitting = true;
        }
    }

    public enum KeyCode
    {
        A, D, H, S, W, Escape, LeftArrow, RightArrow, Mouse0
    }

    /// <summary>
    /// The keyboard and mouse; the host holds and releases keys and moves the pointer.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>
        /// The host can set this here; in Unity it is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        // True in the first frame that the key is held.
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static void Hold(KeyCode key)
        {
            if (held.Add(key))
            {
                down.Add(key);
            }
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            mousePosition = default;
        }
    }
}
