/*
 * Stand-in for the Unity engine (UnityEngine): Time, Application, Debug, Screen and Input. Time is
 * a simulated clock that only the frames advance, so that a run repeats exactly; Input and Screen
 * are set by the player from its typed input, and by the tests.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static double time;
        internal static double realtime;

        /// <summary>The frame's step times timeScale.</summary>
        public static float deltaTime { get; internal set; }

        public static float timeScale { get; set; } = 1;

        /// <summary>The unscaled steps of all frames so far, never the wall clock.</summary>
        public static float realtimeSinceStartup { get { return (float)realtime; } }

        public static int renderedFrameCount { get; internal set; }
    }

    public static class Application
    {
        private static string dataPath;

        public static int loadedLevel { get; internal set; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(int index)
        {
            Engine.pendingLevel = index;
        }

        /// <summary>There is no browser: the url is printed.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        /// <summary>A folder made under the system's temp folder, unless one is set.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                    dataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-stand-in")).FullName;
                return dataPath;
            }
            set { dataPath = value; }
        }

        /// <summary>There is no renderer: at the end of the frame, writes a blank PNG of the screen's size.</summary>
        public static void CaptureScreenshot(string filename)
        {
            Engine.AtEndOfFrame(0, () => WriteScreenshot(filename));
        }

        private static void WriteScreenshot(string filename)
        {
            var rows = new byte[(Screen.width * 3 + 1) * Screen.height];
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal))
                z.Write(rows, 0, rows.Length);
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, Screen.width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), Screen.height);
            header[8] = 8;
            header[9] = 2;
            using (FileStream file = File.Create(Path.Combine(persistentDataPath, filename)))
            {
                file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
                Chunk(file, "IHDR", header);
                Chunk(file, "IDAT", packed.ToArray());
                Chunk(file, "IEND", new byte[0]);
            }
        }

        private static void Chunk(Stream file, string type, byte[] body)
        {
            var word = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(word, body.Length);
            file.Write(word, 0, 4);
            byte[] typed = Encoding.ASCII.GetBytes(type);
            file.Write(typed, 0, 4);
            file.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte[] part in new[] { typed, body })
                foreach (byte b in part)
                {
                    crc ^= b;
                    for (int k = 0; k < 8; k++)
                        crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            BinaryPrimitives.WriteUInt32BigEndian(word, ~crc);
            file.Write(word, 0, 4);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        /// <summary>Nothing to draw on.</summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;

        public static int height { get; set; } = 720;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum DeviceOrientation
    {
        Unknown,
        Portrait,
        PortraitUpsideDown,
        LandscapeLeft,
        LandscapeRight,
        FaceUp,
        FaceDown
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>The player feeds touches and the device's orientation; there is no mouse.</summary>
    public static class Input
    {
        public static Touch[] touches { get; set; } = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static DeviceOrientation deviceOrientation { get; set; }

        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static float GetAxis(string axisName)
        {
            return 0;
        }
    }
}
