/*
 * Gives each test a clean run: static fields of the game assembly are captured once, when HostTest
 * is first used, and restored before every test, and frame helpers advance the engine in fixed
 * steps by count, by duration or until a condition holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

// The host's side for every test: a fresh engine and a freshly started game (its statics as at launch),
// a private persistent data folder, the log captured, and frames run as the engine runs them.
public abstract class HostTest : IDisposable
{
    protected readonly List<string> Logs = new List<string>();

    /// <summary>
    /// Each captured static field with the value it had before any test ran.
    /// </summary>
    static readonly Dictionary<FieldInfo, object> s_AtLaunch = new Dictionary<FieldInfo, object>();

    static HostTest()
    {
        // Scans every type in GameManager's assembly, skipping open generic types, whose static
        // fields can't be read, and const and readonly fields, which are not restored.
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
            if (!type.ContainsGenericParameters)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) s_AtLaunch[f] = f.GetValue(null);
    }

    protected HostTest()
    {
        Engine.Reset();
        // Non-array collections get a new empty instance of their own type instead of the captured
        // object, so entries added in one test don't reach the next; arrays and other values go
        // back as captured.
        foreach (KeyValuePair<FieldInfo, object> kv in s_AtLaunch)
            kv.Key.SetValue(null, kv.Value is System.Collections.ICollection && !(kv.Value is Array) ? Activator.CreateInstance(kv.Value.GetType()) : kv.Value);
        Application.persistentDataPath = Directory.CreateTempSubdirectory("game-test").FullName;
        Application.logMessageReceived += (text, stack, type) => Logs.Add(text);
    }

    public void Dispose() { Engine.Reset(); }

    protected static void Frames(int count, float deltaTime = 0.02f)
    {
        for (int i = 0; i < count; i++) Engine.Frame(deltaTime);
    }

    protected static void RunFor(float seconds, float deltaTime = 0.02f)
    {
        // The 1e-4 margin keeps float rounding in Time.time from adding a frame: RunFor(1f) at
        // 0.02 stops after 50 frames even if their sum is slightly below 1.
        float end = Time.time + seconds - 1e-4f;
        while (Time.time < end) Engine.Frame(deltaTime);
    }

    protected static void RunUntil(Func<bool> done, int maxFrames = 2000, float deltaTime = 0.02f)
    {
        // done is checked before each frame, so a condition already true runs no frame; after
        // maxFrames it throws instead of returning.
        for (int i = 0; i < maxFrames && !done(); i++) Engine.Frame(deltaTime);
        if (!done()) throw new TimeoutException("condition not reached in " + maxFrames + " frames");
    }

    protected static GameObject Go(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        GameObject go = new GameObject(name);
        // Position is set after parenting and is in world space, even for children.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.position = position;
        return go;
    }

    protected static AudioClip Clip(string name, float seconds = 1f)
    {
        // Mono at 1000 samples per second, so 1 s gives 1000 samples.
        AudioClip clip = AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
        return clip;
    }
}
