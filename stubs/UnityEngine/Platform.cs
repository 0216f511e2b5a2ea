// Stand-in of the Unity engine's platform and asset members (not Unity itself): Time, Screen, Input,
// Camera, Cursor, Application, Resources and its assets, audio, Animator, the 2D collider and the
// inspector attributes. No sound is played and no picture drawn.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        private static (int width, int height, bool fullScreen)? pending;

        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; private set; }

        static Screen()
        {
            Reset();
        }

        /// <summary>The change is applied at the next frame.</summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            pending = (width, height, fullscreen);
        }

        internal static void Apply()
        {
            if (pending != null)
            {
                (width, height, fullScreen) = pending.Value;
                pending = null;
            }
        }

        internal static void Reset()
        {
            // Starts at a fixed 1366x768 full screen, whereas Unity takes the size and mode from
            // the player window.
            pending = (1366, 768, true);
            Apply();
        }
    }

    public static class Input
    {
        /// <summary>The host sets where the pointer is and which buttons are held.</summary>
        public static Vector3 mousePosition { get; set; }
        public static bool[] mouseButtons { get; } = new bool[3];

        public static bool GetMouseButton(int button) => mouseButtons[button];
    }

    /// <summary>Screen pixels are world units, with the origin at the screen's centre.</summary>
    public class Camera : Behaviour
    {
        public static Camera main { get; } = new Camera();

        /// <summary>
        /// Unity projects the point through the camera's view; here no camera setting counts and z
        /// passes through unchanged.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z);
    }

    public enum CursorMode
    {
        Auto
    }

    public static class Cursor
    {
        /// <summary>The texture set last; null is the system cursor.</summary>
        public static Texture2D texture { get; internal set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
        }
    }

    public static class Application
    {
        public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/');
        public static string persistentDataPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Solitaire");
        public static string productName { get; } = "Solitaire";
    }

    /// <summary>Reads dataPath/Resources: an .xml file is a TextAsset, a .png a Sprite or Texture2D.</summary>
    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(TextAsset));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        private static Object Load(string path, Type type)
        {
            // Only .xml text and .png pictures are found, and a picture carries its name but no
            // pixels; Unity loads any supported asset type.
            string file = Application.dataPath + "/Resources/" + path + (type == typeof(TextAsset) ? ".xml" : ".png");
            if (!File.Exists(file))
            {
                return null;
            }
            string name = Path.GetFileName(path);
            if (type == typeof(TextAsset))
            {
                return new TextAsset(File.ReadAllText(file)) { name = name };
            }
            return type == typeof(Sprite) ? new Sprite { name = name } : new Texture2D { name = name };
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public override string ToString() => text;
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Only sets the flag: unlike Unity, isPlaying stays true past a clip's end, and the delay
        /// overload waits for nothing.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Play(ulong delay) => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        /// <summary>The state played last.</summary>
        public string playedState { get; private set; }

        public void Play(string stateName) => playedState = stateName;
    }

    public class PolygonCollider2D : Behaviour
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
