// Stand-in for the Unity engine's device and network access: Handheld movies, ScreenCapture and WWW, with no device, screen or network behind them.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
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
        public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }
        public static void CaptureScreenshot(string filename, int superSize)
        {
            int scale = Math.Max(1, superSize);
            if (Application.isMobilePlatform) filename = Path.Combine(Application.persistentDataPath, filename);
            File.WriteAllBytes(filename, BlankPng(Screen.width * scale, Screen.height * scale));
        }

        static byte[] BlankPng(int width, int height)
        {
            MemoryStream idat = new MemoryStream();
            using (ZLibStream z = new ZLibStream(idat, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            byte[] header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            BigEndian(chunk, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            data.CopyTo(chunk, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < chunk.Length - 4; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BigEndian(chunk, chunk.Length - 4, (int)~crc);
            s.Write(chunk, 0, chunk.Length);
        }

        static void BigEndian(byte[] b, int at, int value)
        {
            for (int i = 0; i < 4; i++) b[at + i] = (byte)(value >> (24 - 8 * i));
        }
    }

    public class WWW : CustomYieldInstruction
    {
        public WWW(string url)
        {
            Match size = Regex.Match(url, @"size=(\d+)x(\d+)");
            texture = size.Success ? new Texture2D(int.Parse(size.Groups[1].Value), int.Parse(size.Groups[2].Value)) : new Texture2D(1, 1);
        }

        public bool isDone { get { return true; } }
        public Texture2D texture { get; private set; }
        public override bool keepWaiting { get { return !isDone; } }
    }
}

namespace UnityEngine.Networking
{
    // The scripts import this namespace; none of its types are called.
    static class NamespaceAnchor { }
}
