// Stand-in for the rest of the UnityEngine members that the scripts call (SpriteRenderer, Sprite,
// Animator, Camera, Canvas, Screen, Gizmos, Debug, Application, Time, Input, WaitForSeconds):
// not Unity. Plain values that a caller can set; nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public bool flipX { get; set; }
    }

    public class Animator : Component
    {
        public void SetBool(string p_name, bool p_value)
        {
        }
    }

    public class Camera : Component
    {
        public float aspect { get; set; } = 16f / 9f;
    }

    public class Canvas : Component
    {
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 96f;
    }

    public static class Application
    {
        public static bool isEditor { get; set; }
        public static string dataPath { get; set; } = AppContext.BaseDirectory;
    }

    public static class Time
    {
        public static float deltaTime { get; set; }
    }

    public class WaitForSeconds
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float p_seconds)
        {
            m_seconds = p_seconds;
        }
    }

    /// <summary>
    /// Each DrawCube is kept in cubes with the matrix and colour set when it was drawn.
    /// </summary>
    public static class Gizmos
    {
        public static readonly List<(Matrix4x4 matrix, Color color, Vector3 center, Vector3 size)> cubes = new List<(Matrix4x4, Color, Vector3, Vector3)>();
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawCube(Vector3 p_center, Vector3 p_size)
        {
            cubes.Add((matrix, color, p_center, p_size));
        }
    }

    public static class Debug
    {
        public static void Log(object p_message) { Console.WriteLine(p_message); }
        public static void LogWarning(object p_message) { Console.WriteLine("Warning: " + p_message); }
        public static void LogError(object p_message) { Console.WriteLine("Error: " + p_message); }

        public static void DrawRay(Vector3 p_start, Vector3 p_direction, Color p_color)
        {
        }
    }

    /// <summary>
    /// The host holds an axis at a value (GetAxis returns it as it is, with no smoothing) and
    /// presses a button for the next frame.
    /// </summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> m_axes = new Dictionary<string, float>();
        private static readonly HashSet<string> m_buttonsDown = new HashSet<string>();

        public static Vector3 mousePosition { get; set; }

        public static float GetAxis(string p_axisName)
        {
            return m_axes.TryGetValue(p_axisName, out float value) ? value : 0f;
        }

        public static bool GetButtonDown(string p_buttonName)
        {
            return m_buttonsDown.Contains(p_buttonName);
        }

        public static void SetAxis(string p_axisName, float p_value)
        {
            m_axes[p_axisName] = p_value;
        }

        public static void PressButton(string p_buttonName)
        {
            m_buttonsDown.Add(p_buttonName);
        }

        internal static void Clear(bool p_axesToo = true)
        {
            m_buttonsDown.Clear();
            if (p_axesToo)
            {
                m_axes.Clear();
            }
        }
    }
}
