// Stand-in for the Unity engine, not Unity itself: time, input, logging, gizmos, the application,
// coroutine yields, attributes, renderers and materials. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode
    {
        A,
        D,
        P,
        S,
        W
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);

        public static float GetAxisRaw(string axisName) => axisName switch
        {
            "Horizontal" => (GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.A) ? 1f : 0f),
            "Vertical" => (GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.S) ? 1f : 0f),
            _ => 0f
        };
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);

        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to) => Console.WriteLine($"gizmo line {from} to {to} in {color}");
    }

    public static class Application
    {
        public static bool isPlaying { get; internal set; } = true;

        public static void Quit() => Engine.QuitRequested = true;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public class Material
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Color color = Color.white;

        public Color GetColor(string name) => colors.TryGetValue(name, out Color value) ? value : default;

        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class Renderer : Component
    {
        private Material instance;

        public bool enabled = true;

        public Material material => instance ??= new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public AnimationCurve widthCurve;
    }

    public class Canvas : Behaviour
    {
    }
}
