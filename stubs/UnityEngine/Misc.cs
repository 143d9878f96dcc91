// Plain stand-in for Unity's small services (Debug, Input, Resources, layers, audio, attributes ...); not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Logs go to Host.Logs; nothing is drawn.</summary>
    public static class Debug
    {
        public static void Log(object message) => Host.Logs.Add($"{message}");
        public static void LogWarning(object message) => Host.Logs.Add($"Warning: {message}");
        public static void LogError(object message) => Host.Logs.Add($"Error: {message}");
        public static void LogException(Exception exception) => Host.LogException(exception);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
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

    /// <summary>
    /// Only these keys exist in this stub. Their numeric values follow declaration order, so they
    /// are not Unity's KeyCode numbers: Unity has Space = 32 and A = 97.
    /// </summary>
    public enum KeyCode { None, Space, Escape, A, D, E, J, K, L, S, W, UpArrow, DownArrow, RightArrow, LeftArrow }

    /// <summary>Keys held by the host (Host.Press/Release); a key is down on the first frame after its press.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, int> pressed = new Dictionary<KeyCode, int>();

        internal static void Clear() { held.Clear(); pressed.Clear(); }
        internal static void Press(KeyCode key) { if (held.Add(key)) pressed[key] = Host.frameCount + 1; }
        internal static void Release(KeyCode key) => held.Remove(key);

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.TryGetValue(key, out int f) && f == Host.frameCount;

        /// <summary>"Horizontal": D/→ minus A/←; "Vertical": W/↑ minus S/↓.</summary>
        public static float GetAxisRaw(string axisName)
        {
            int Held(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1 : 0;
            if (axisName == "Horizontal") return Held(KeyCode.D, KeyCode.RightArrow) - Held(KeyCode.A, KeyCode.LeftArrow);
            if (axisName == "Vertical") return Held(KeyCode.W, KeyCode.UpArrow) - Held(KeyCode.S, KeyCode.DownArrow);
            throw new ArgumentException($"Input Axis {axisName} is not setup.");
        }
    }

    /// <summary>Layers by name: Unity's built-in ones, then the game's.</summary>
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", "玩家", "怪物", "不碰撞生物", "食物" };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    /// <summary>The assets that the host registered with Host.AddResource, by path.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Host.Load<T>(path);
        public static T[] LoadAll<T>(string path) where T : Object => Host.LoadAll<T>(path);
    }

    public class AudioClip : Object { }

    /// <summary>No sound device: plays are only counted.</summary>
    public class AudioSource : Behaviour
    {
        public static int plays;
        public void PlayOneShot(AudioClip clip) => plays++;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => plays++;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// Header and Range discard their arguments here. Unity's versions keep them in public fields
    /// (header; min and max) for the Inspector to read.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } }

    /// <summary>AddComponent adds these first when they are missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(Type requiredComponent) { types = new[] { requiredComponent }; }
    }
}
