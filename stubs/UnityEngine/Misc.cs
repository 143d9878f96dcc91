// Plain stand-in for Unity's small services (Debug, Input, Resources, layers, audio, attributes ...); not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Host.Log(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Host.Log("Warning: " + (message?.ToString() ?? "Null"));
        public static void LogError(object message) => Host.Log("Error: " + (message?.ToString() ?? "Null"));
        public static void LogException(Exception exception) => Host.LogException(exception);
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public static class Application
    {
        public static bool isPlaying => true;
        public static void Quit() => Host.QuitRequested = true;
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        public static DeviceType deviceType => Host.deviceType;
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl,
    }

    /// <summary>Keys held by the host (Host.Press/Release); a key is "down" on the first frame after its press.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>(), upFrame = new Dictionary<KeyCode, int>();

        internal static void Clear() { held.Clear(); downFrame.Clear(); upFrame.Clear(); }
        internal static void Press(KeyCode key) { if (held.Add(key)) downFrame[key] = Time.frameCount + 1; }
        internal static void Release(KeyCode key) { if (held.Remove(key)) upFrame[key] = Time.frameCount + 1; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => downFrame.TryGetValue(key, out int f) && f == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => upFrame.TryGetValue(key, out int f) && f == Time.frameCount;

        /// <summary>"Horizontal": D/RightArrow minus A/LeftArrow; "Vertical": W/UpArrow minus S/DownArrow.</summary>
        public static float GetAxisRaw(string axisName)
        {
            int Held(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1 : 0;
            switch (axisName)
            {
                case "Horizontal": return Held(KeyCode.D, KeyCode.RightArrow) - Held(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return Held(KeyCode.W, KeyCode.UpArrow) - Held(KeyCode.S, KeyCode.DownArrow);
                default: throw new ArgumentException($"Input Axis {axisName} is not setup.");
            }
        }
    }

    /// <summary>Layers by name: Unity's built-in ones and the game's.</summary>
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "玩家", "怪物", "不碰撞生物", "食物" };
        public static int NameToLayer(string layerName) => layerName == "" ? -1 : Array.IndexOf(names, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
    }

    /// <summary>Assets the host registered with Host.AddResource, by path.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Host.Load<T>(path);
        public static T[] LoadAll<T>(string path) where T : Object => Host.LoadAll<T>(path);
    }

    public class AudioClip : Object { }

    /// <summary>No sound device: plays are counted only.</summary>
    public class AudioSource : Behaviour
    {
        public static int plays;
        public void PlayOneShot(AudioClip clip) => plays++;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => plays++;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute() { height = 8; } public SpaceAttribute(float height) { this.height = height; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }

    /// <summary>AddComponent adds these components first when they are missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(Type requiredComponent) { types = new[] { requiredComponent }; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { types = new[] { requiredComponent, requiredComponent2 }; }
    }
}
