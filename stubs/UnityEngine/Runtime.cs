// Stand-in for the Unity engine's simulated time, input, screen, application, logging and the
// inspector attributes. Time advances only with the frames that Engine.Step runs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float frameTime)
        {
            deltaTime = frameTime * timeScale;
            time += deltaTime;
            realtimeSinceStartup += frameTime;
            frameCount++;
        }

        internal static void ResetClock()
        {
            deltaTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            time = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        LeftArrow,
        RightArrow,
    }

    /// <summary>Input for the coming frame, set by the example or a test before Engine.Step.</summary>
    public static class Input
    {
        static bool held;
        static bool down;
        static bool up;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>Presses or releases the first mouse button (a touch) for the coming frame.</summary>
        public static void SetMouseButton(bool pressed)
        {
            if (pressed && !held)
            {
                down = true;
            }
            if (!pressed && held)
            {
                up = true;
            }
            held = pressed;
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }

        /// <summary>
        /// Only button 0 is tracked, so any other button always reads as not pressed.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        internal static void EndFrame()
        {
            down = false;
            up = false;
        }

        internal static void Reset()
        {
            held = down = up = false;
            keys.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum RuntimePlatform
    {
        IPhonePlayer,
    }

    public static class Application
    {
        /// <summary>
        /// The platform is fixed to iPhone here; Unity reports the platform the game actually runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.IPhonePlayer; }
        }

        public static int targetFrameRate = -1;

        /// <summary>
        /// The URL is only logged, not opened as in Unity.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("[url] " + url);
        }
    }

    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception,
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the console unless a test listens.</summary>
        public static Action<LogType, string> logger = (type, line) => Console.WriteLine(line);

        public static void Log(object message)
        {
            logger(LogType.Log, message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            logger(LogType.Warning, "[warning] " + message);
        }

        public static void LogError(object message)
        {
            logger(LogType.Error, "[error] " + message);
        }

        public static void LogException(Exception exception)
        {
            logger(LogType.Exception, "[exception] " + exception);
        }

        /// <summary>
        /// Unlike Unity, which draws in the scene view, this and every Gizmos call draw nothing.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f)
        {
        }
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawIcon(Vector3 center, string name)
        {
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// A log line stands in for the device vibration that Unity triggers.
        /// </summary>
        public static void Vibrate()
        {
            Debug.Log("[vibrate]");
        }
    }

    public class TextEditor
    {
        public string text = "";

        public void OnFocus()
        {
        }

        /// <summary>
        /// Unlike Unity, which copies to the system clipboard, this only logs the text.
        /// </summary>
        public void Copy()
        {
            Debug.Log("[clipboard] " + text);
        }
    }

    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class PropertyAttribute : Attribute
    {
    }

    /// <summary>
    /// Unlike Unity, where the editor displays them, the arguments of these inspector attributes
    /// are dropped here and nothing reads them.
    /// </summary>
    public sealed class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public sealed class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public sealed class MultilineAttribute : PropertyAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
