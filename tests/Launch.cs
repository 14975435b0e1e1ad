/*
 * Starts the game as the example host does, one test at a time: the engine and the game keep
 * static state, so each launch clears the game's and the stand-ins' statics first and uses its own
 * prefs file. What the game prints is kept in Output.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Launch : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "bike-" + Guid.NewGuid() + ".json");

    public Launch()
    {
        Console.SetOut(TextWriter.Synchronized(output));
        MediationServer.Start(8787);
    }

    public string Output { get { return output.ToString(); } }

    // A launch of the game, as a player starts it: the splash, then the consent scene.
    public void Start()
    {
        foreach (Assembly assembly in new[] { typeof(ObveRia).Assembly, typeof(AdStandIns).Assembly })
        {
            foreach (Type type in assembly.GetTypes().Where(t => !t.Name.Contains("<") && !(t.Namespace ?? "").StartsWith("Unity")))
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsLiteral && !field.IsInitOnly && !type.ContainsGenericParameters)
                    {
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                    }
                }
            }
        }
        AdStandIns.NoFill.Clear();
        // The last launch quits, keeping its prefs.
        PlayerPrefs.Save();
        Host.Launch(Prefs);
    }

    // Launches and answers the consent with Ok, then waits for the main menu.
    public void ToMainMenu()
    {
        Start();
        Wait(5.1f);
        if (GameObject.Find("UserConsent") != null)
        {
            Host.Call("UserConsent", "Ok");
        }
        Wait(5.1f);
        Assert.Equal("MainMenu", Engine.SceneName);
    }

    // From the main menu through the selection screens into a race, as a player taps.
    public static void ToRace(int level = 0, int mode = 0, int track = 0)
    {
        Tap("MainMenu", "btnEvents", "play");
        Tap("VehicleSelection", "btnEvent", "play");
        if (mode == 2)
        {
            ModeSelection.modeNumber = 1;
        }
        Tap("ModeSelection", "btnEvents", mode.ToString());
        Tap("ModeSelection", "btnEvents", "select");
        if (mode != 2)
        {
            Tap("LevelSelection", "selectedLevel", level.ToString());
            Tap("LevelSelection", "btnEvent", "select");
        }
        TrackSelection.track1 = track == 1 ? 1 : 0;
        TrackSelection.track2 = track == 2 ? 2 : 0;
        Tap("TrackSelection", "btnEvents", track.ToString());
        Tap("TrackSelection", "btnEvents", "select");
        Engine.Frame();
        Assert.Equal("GamePlay", Engine.SceneName);
    }

    // A call as a button makes it, between frames: a screen that has just loaded has started.
    public static void Tap(string objectName, string method, params string[] args)
    {
        Engine.Frame();
        Host.Call(objectName, method, args);
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        Engine.Run(seconds);
    }

    public static T Get<T>(string objectName) where T : Component
    {
        return Host.Find(objectName).GetComponent<T>();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        PlayerPrefs.Save();
        File.Delete(Prefs);
    }
}
