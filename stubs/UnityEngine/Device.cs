// Stand-in for the Unity engine, not the engine: input, screen, assets, console and the device's
// browser and movie player, written from what the scripts in src/ call. The browser and the movie
// player are not rebuilt: they say on the console what they were asked to open or play.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch {
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    /// <summary>The host sets the touches and whether button 0 is held; the next frame reads them.</summary>
    public static class Input {
        static bool held, wasHeld, down, up;

        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButton(int button) => held;
        /// <summary>True only in the frame in which the button went down.</summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;

        public static void SetTouches(params Touch[] current) => touches = current;
        public static void SetMouseButton(bool isHeld) => held = isHeld;

        internal static void NextFrame() {
            down = held && !wasHeld;
            up = !held && wasHeld;
            wasHeld = held;
        }

        internal static void Reset() {
            held = wasHeld = down = up = false;
            touches = new Touch[0];
        }
    }

    public struct Resolution {
        public int width, height;
    }

    public static class Screen {
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
        public static float dpi => 160f;
    }

    public class ResourceRequest {
        readonly int frame = Time.frameCount;
        internal ResourceRequest(Object asset) => this.asset = asset;
        public Object asset { get; }
        /// <summary>Done from the next frame on.</summary>
        public bool isDone => Time.frameCount > frame;
    }

    /// <summary>The assets are what the host registers under a path, kept out of the scene.</summary>
    public static class Resources {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out var asset) ? asset : null;
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest(Load(path));
        /// <summary>Registered assets stay loaded.</summary>
        public static void UnloadUnusedAssets() { }

        /// <summary>Host side: a GameObject registered here leaves the scene, as a prefab.</summary>
        public static void Register(string path, GameObject asset) {
            Player.roots.Remove(asset);
            assets[path] = asset;
        }
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static void OpenURL(string url) => Console.WriteLine($"[browser] opening {url}");
    }

    public enum FullScreenMovieControlMode { Full }

    public static class Handheld {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) =>
            Console.WriteLine($"[movie player] playing {path} full screen, {controlMode} controls");
    }
}
