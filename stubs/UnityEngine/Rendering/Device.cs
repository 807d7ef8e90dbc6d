// Stand-in for the Unity engine's device and network access: Handheld movies, ScreenCapture and WWW, with no device, screen or network behind them.
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }

    public static class Handheld
    {
        static Handheld() { Engine.s_ResetHooks += () => lastMovie = null; }
        public static string lastMovie { get; private set; }

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            lastMovie = path;
            Debug.Log("Handheld.PlayFullScreenMovie " + path);
            return true;
        }
    }

    public static class ScreenCapture
    {
        // No renderer: every capture is the same blank 1x1 PNG, a valid image file.
        static readonly byte[] s_BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGNgYGAAAAAEAAH2FzhVAAAAAElFTkSuQmCC");

        public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }
        public static void CaptureScreenshot(string filename, int superSize)
        {
            if (Application.isMobilePlatform) filename = Path.Combine(Application.persistentDataPath, filename);
            File.WriteAllBytes(filename, s_BlankPng);
        }
    }

    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        public WWW(string url)
        {
            Match size = Regex.Match(url, @"size=(\d+)x(\d+)");
            texture = size.Success ? new Texture2D(int.Parse(size.Groups[1].Value), int.Parse(size.Groups[2].Value)) : new Texture2D(1, 1);
        }

        public bool isDone { get { return true; } }
        public Texture2D texture { get; private set; }
        public string error { get { return null; } }
        public override bool keepWaiting { get { return !isDone; } }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    // The scripts import this namespace; none of its types are called.
    static class NamespaceAnchor { }
}
