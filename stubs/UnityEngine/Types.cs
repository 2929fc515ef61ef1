// Stand-in for the Unity engine, not Unity itself: values, time, randomness, logging, saved
// preferences, input that the host sets, and sound sources with no sound device behind them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1;
        }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The int form leaves out max; the float form can return max itself.
        public static int Range(int min, int max)
        {
            return min >= max ? min : random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * (random.Next(0x1000001) / (float)0x1000000);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        // A release player.
        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenuAttribute : Attribute
    {
        public ContextMenuAttribute(string itemName)
        {
        }
    }

    public static class Application
    {
        /// <summary>
        /// The folder named by the environment variable PERSISTENT_DATA_PATH, else a folder in the
        /// user's local application data.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IdleRent");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    /// <summary>
    /// Kept as key and value lines in PlayerPrefs.txt in Application.persistentDataPath, written by
    /// Save and DeleteAll.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, int>();
                    if (File.Exists(loadedFrom))
                    {
                        foreach (string line in File.ReadAllLines(loadedFrom))
                        {
                            string[] parts = line.Split('\t');
                            values[parts[0]] = int.Parse(parts[1]);
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        /// <summary>
        /// Only Save and DeleteAll write the file. Unity also writes preferences when the
        /// application quits, but here unsaved changes are lost when the process ends.
        /// </summary>
        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values)
            {
                lines.Add(pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }
    }

    public enum TouchPhase
    {
        Began,
        Ended
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>
    /// The host sets the touches of each frame; the mouse is emulated from the first touch, as Unity
    /// does on a touch screen.
    /// </summary>
    public static class Input
    {
        public static Touch[] touches { get; set; } = new Touch[0];

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Vector3 mousePosition
        {
            get { return touchCount > 0 ? touches[0].position : new Vector2(0, 0); }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && touchCount > 0 && touches[0].phase == TouchPhase.Began;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && touchCount > 0 && touches[0].phase == TouchPhase.Ended;
        }
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>
    /// Linear between its keys and flat beyond the first and last.
    /// </summary>
    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        /// <summary>
        /// Unity interpolates between keys using their tangents, which are zero for keys made from
        /// time and value alone. This stub's straight lines therefore give different values between
        /// keys.
        /// </summary>
        public float Evaluate(float time)
        {
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    float part = (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * part;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    /// <summary>
    /// No sound device and no clips: a looping source plays until stopped, any other counts as
    /// playing only for the frame after it was started.
    /// </summary>
    public class AudioSource : Component
    {
        bool playing;
        int playedFrame;

        public bool loop;
        public float pitch = 1;

        public bool isPlaying
        {
            get { return playing && (loop || EngineLoop.frameCount <= playedFrame + 1); }
        }

        public void Play()
        {
            playing = true;
            playedFrame = EngineLoop.frameCount;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
