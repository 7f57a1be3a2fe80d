// Stand-in of the Unity editor API for running the SDK outside Unity: the console, paths,
// preferences and plain asset types.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Severity of a console message, in Unity's order.
    /// </summary>
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    /// <summary>
    /// Languages the editor can be set to.
    /// </summary>
    public enum SystemLanguage
    {
        English = 10,
        Japanese = 22,
    }

    /// <summary>
    /// The running editor: its project path, version and console event.
    /// </summary>
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// The working directory is the project root.
        /// </summary>
        public static string dataPath
        {
            get { return Directory.GetCurrentDirectory().Replace('\\', '/') + "/Assets"; }
        }

        /// <summary>
        /// Read-only in Unity; the host sets it here.
        /// </summary>
        public static string unityVersion { get; set; } = "2022.3.22f1";

        internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    /// <summary>
    /// Writes to stdout or stderr and raises Application.logMessageReceived.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Write(message, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Write(message, LogType.Error);
        }

        /// <summary>
        /// Clears a player build's developer console; the editor has none here.
        /// </summary>
        public static void ClearDeveloperConsole()
        {
        }

        private static void Write(object message, LogType type)
        {
            var condition = message?.ToString() ?? "Null";
            (type == LogType.Error ? Console.Error : Console.Out).WriteLine($"[{type}] {condition}");
            var frames = new StackTrace(2).GetFrames().Select(frame => frame.GetMethod());
            var stackTrace = string.Join("\n", frames.Select(method => $"{method?.DeclaringType}:{method?.Name} ()"));
            Application.RaiseLogMessage(condition, stackTrace, type);
        }
    }

    /// <summary>
    /// Editor preferences, kept in memory.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return ints.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    /// <summary>
    /// A text file asset.
    /// </summary>
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    /// <summary>
    /// An audio file asset.
    /// </summary>
    public class AudioClip : Object
    {
    }
}

namespace UnityEngine.Video
{
    /// <summary>
    /// A video file asset; its length in seconds is set on import in Unity, a plain value here.
    /// </summary>
    public class VideoClip : Object
    {
        public double length { get; set; }
    }
}

namespace UnityEngine.Profiling
{
    /// <summary>
    /// Estimates the memory an object holds.
    /// </summary>
    public static class Profiler
    {
        /// <summary>
        /// An object's name in UTF-16 bytes; a GameObject adds what its components hold.
        /// </summary>
        public static long GetRuntimeMemorySizeLong(Object o)
        {
            var size = o.name.Length * 2L;
            if (o is GameObject gameObject)
            {
                size += gameObject.AllComponents.Sum(component => IntPtr.Size + component.GetType().Name.Length * 2L);
            }
            return size;
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// An audio mixer asset.
    /// </summary>
    public class AudioMixer : Object
    {
    }
}

namespace UnityEngine.Playables
{
    /// <summary>
    /// Plays a timeline.
    /// </summary>
    public class PlayableDirector : Behaviour
    {
    }
}
