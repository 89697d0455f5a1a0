using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as examples/Play does, each time from fresh singletons, static flags and engine
/// state; Start also wipes the saved profile, Restart keeps it.
/// </summary>
public static class TestGame
{
    static readonly string s_Prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".json");

    public static void Start()
    {
        File.Delete(s_Prefs);
        Restart();
    }

    /// <summary>
    /// Every static field as its type initializer left it, taken before the first game runs.
    /// </summary>
    static Dictionary<FieldInfo, object> s_Initial;

    public static void Restart()
    {
        if (s_Initial == null)
        {
            s_Initial = new Dictionary<FieldInfo, object>();
            foreach (Assembly assembly in new[] { typeof(GameManager).Assembly, typeof(Host).Assembly })
            {
                foreach (Type type in assembly.GetTypes())
                {
                    if (!type.IsGenericTypeDefinition)
                    {
                        RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                        foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        {
                            if (!field.IsLiteral && !field.IsInitOnly)
                            {
                                s_Initial[field] = field.GetValue(null);
                            }
                        }
                    }
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> initial in s_Initial)
        {
            // Collections start empty again; other values as they were first set.
            object value = initial.Value is ICollection ? Activator.CreateInstance(initial.Value.GetType()) : initial.Value;
            initial.Key.SetValue(null, value);
        }
        PlayerPrefs.FilePath = s_Prefs;
        Program.LoadScene();
        Host.Wait(1.5f);
    }

    /// <summary>
    /// PLAY from the menu, until the run's first level is in place.
    /// </summary>
    public static void Play()
    {
        Host.Tap("PLAY");
        Host.Wait(1.0f);
    }

    /// <summary>
    /// A throw that meets the object named by contact, then that many seconds.
    /// </summary>
    public static void Throw(string contact, float after)
    {
        Host.Tap("Ball");
        Host.Wait(0.3f);
        Host.Touch(TigerManager.Instance.Ball, contact);
        Host.Wait(after);
    }

    /// <summary>
    /// The object at the path or of the bare name, shown or hidden (GameObject.Find skips hidden ones).
    /// </summary>
    public static GameObject Object(string path)
    {
        return Host.SceneObjects().Find(go => Host.PathOf(go) == "/" + path.Trim('/') || go.name == path);
    }

    public static string Text(string path)
    {
        return Object(path).GetComponent<tk2dTextMesh>().text;
    }

    public static string Show()
    {
        return Program.Show();
    }
}
