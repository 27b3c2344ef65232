// Stand-in for Unity's runtime services: Time, Input (fed by the console), Debug (to the
// console), Application, JsonUtility (handed on to System.Text.Json) and RenderSettings.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using UnityStub;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
        public static float time;
        public static float unscaledTime;
    }

    public enum KeyCode
    {
        None,
        Escape,
        Q,
        W
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Vector3 mousePosition;

        static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static bool s_Held;
        static bool s_Touching, s_TouchBegan, s_TouchMoved, s_TouchEnded;
        static Touch s_Touch;
        static Touch[] s_Touches = new Touch[0];

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Keys.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_Held;
        }

        public static int touchCount
        {
            get { return s_Touches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])s_Touches.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            return s_Touches[index];
        }

        internal static void PressKey(KeyCode key)
        {
            s_PendingKeys.Add(key);
        }

        internal static void Mouse(bool? down, float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            s_Held = down ?? s_Held;
        }

        internal static void TouchAt(float x, float y)
        {
            s_TouchMoved = s_Touching;
            s_TouchBegan = !s_Touching;
            s_Touching = true;
            s_Touch.position = new Vector2(x, y);
        }

        internal static void TouchEnd()
        {
            s_TouchEnded = s_Touching;
        }

        internal static void BeginFrame()
        {
            s_Keys.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
            if (s_Touching)
            {
                s_Touch.phase = s_TouchEnded ? TouchPhase.Ended : s_TouchBegan ? TouchPhase.Began : s_TouchMoved ? TouchPhase.Moved : TouchPhase.Stationary;
                s_Touches = new Touch[] { s_Touch };
            }
            s_TouchBegan = s_TouchMoved = false;
        }

        internal static void EndFrame()
        {
            s_Keys.Clear();
            if (s_TouchEnded)
            {
                s_Touching = s_TouchEnded = false;
                s_Touches = new Touch[0];
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Out.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            Engine.Out.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            string[] lines = exception.ToString().Split('\n');
            Engine.Out.WriteLine(string.Join("\n", lines, 0, Math.Min(lines.Length, 4)));
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>
        /// Set by the host before the game starts; Unity's is the project's Assets folder.
        /// </summary>
        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/') + "/Assets";

        public static string persistentDataPath
        {
            get { return dataPath + "/../Persistent"; }
        }

        public static void Quit()
        {
            Engine.s_QuitRequested = true;
        }
    }

    public static class RenderSettings
    {
        public static Color fogColor;
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            Dictionary<string, object> fields = new Dictionary<string, object>();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                fields[f.Name] = f.GetValue(obj);
            }
            return JsonSerializer.Serialize(fields, s_Options);
        }

        /// <summary>
        /// Builds T even where its constructor is private, then fills the fields the JSON names.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            object obj = Activator.CreateInstance(typeof(T), true);
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                foreach (FieldInfo f in Fields(typeof(T)))
                {
                    JsonElement value;
                    if (doc.RootElement.TryGetProperty(f.Name, out value))
                    {
                        f.SetValue(obj, value.Deserialize(f.FieldType, s_Options));
                    }
                }
            }
            return (T)obj;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (Engine.IsSerialized(f))
                {
                    yield return f;
                }
            }
        }
    }
}
