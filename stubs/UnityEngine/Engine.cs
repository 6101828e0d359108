// Stand-in for Unity's engine services: Time, Input, Screen, Camera, Debug, Application,
// the assets (Sprite, Material, AudioClip, textures) and the renderer, audio and body components.
// Nothing renders, plays or simulates; the values the game reads and writes are kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time;

        /// <summary>Seconds of the last frame, scaled by timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static int s_Button = -1;
        internal static bool s_Touch;

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => s_Touch ? 1 : 0;

        public static bool GetMouseButtonDown(int button) => s_Button == button;

        /// <summary>
        /// Each touch here is one touch in phase Began at the mouse position and lasts a single
        /// frame; Unity would go on to report Moved, Stationary and Ended in later frames.
        /// </summary>
        public static Touch GetTouch(int index) => s_Touch && index == 0
            ? new Touch { phase = TouchPhase.Began, position = mousePosition }
            : throw new ArgumentException("Index out of bounds.");
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    /// <summary>An orthographic camera; the first live one is Camera.main.</summary>
    public class Camera : MonoBehaviour
    {
        static readonly List<Camera> s_Cameras = new List<Camera>();

        public float orthographicSize = 5;

        /// <summary>
        /// No tag or enabled check: the first camera still alive is returned, whereas Unity's
        /// Camera.main is the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => s_Cameras.Find(c => c != null);

        void Awake()
        {
            s_Cameras.RemoveAll(c => c == null);
            s_Cameras.Add(this);
        }

        /// <summary>
        /// Treats the camera as orthographic and unrotated; Unity would also apply the camera's
        /// rotation and a perspective projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * halfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public static class Application
    {
        /// <summary>PERSISTENT_DATA_PATH, or else a folder under the user's local application data.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object { }

    public class Material : Object
    {
        /// <summary>A blank material has no properties to copy.</summary>
        public void CopyPropertiesFromMaterial(Material mat) { }
    }

    public class MeshRenderer : Component
    {
        readonly Material[] m_Materials = { new Material() };

        /// <summary>
        /// Unity's material getter gives this renderer its own instance and materials returns a
        /// fresh array; here both hand back the stored objects, so changing an element of materials
        /// changes the renderer directly.
        /// </summary>
        public Material material { get => m_Materials[0]; set => m_Materials[0] = value; }
        public Material[] materials => m_Materials;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;

        /// <summary>There is no audio device; the clip is only kept.</summary>
        public void Play() { }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; }

        /// <summary>Nothing renders, so there are no pixels to read and the texture stays blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        /// <summary>A valid 8-bit RGB PNG of the texture's size.</summary>
        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
                for (int row = 0; row < height; row++)
                    z.Write(new byte[1 + width * 3]);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
                body[i] = (byte)type[i];
            data.CopyTo(body, 4);
            var len = new byte[4];
            BigEndian(len, 0, data.Length);
            s.Write(len);
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var sum = new byte[4];
            BigEndian(sum, 0, (int)~crc);
            s.Write(sum);
        }
    }
}
