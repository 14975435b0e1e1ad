/*
 * Starts the game with the mediation server stand-in and reads typed commands in place of
 * touches. Options: --port N (the mediation server's port, 8787 as in the settings) and
 * --prefs FILE (the PlayerPrefs file, prefs.json by default, kept between launches).
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityStandIn;

public static class Program
{
    /// <summary>
    /// Printed once after the first screen and again for any command word that matches no case
    /// below.
    /// </summary>
    const string Help = @"Commands:
  call OBJECT [Component.]Method [ARGS...]  call a public method of an active object, as its button does
  click OBJECT                              tap a button (runs its onClick listeners)
  wait SECONDS                              let the game run
  ride [N]                                  ride the player's bike to its next checkpoint, N times
  key KEY down|up                           press or let go of a key (LeftControl throws the stick)
  axis Horizontal|Vertical VALUE            tilt: set an input axis (-1 to 1)
  screen                                    show the active objects and their texts
  prefs                                     show the saved PlayerPrefs
  quit";

    public static void Main(string[] args)
    {
        int port = 8787;
        string prefs = "prefs.json";
        // Options are read in pairs, so an option with no value after it is ignored; for example
        // "--port 9000 --prefs a.json" gives port 9000 and prefs "a.json". A port that is not a
        // number makes int.Parse throw here, before the game launches.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port")
            {
                port = int.Parse(args[i + 1]);
            }
            else if (args[i] == "--prefs")
            {
                prefs = args[i + 1];
            }
        }

        // The server is started before Host.Launch, so it is already up when the first scenes are
        // built.
        MediationServer.Start(port);
        Host.Launch(prefs);
        Console.WriteLine(Host.Screen());
        Console.WriteLine(Help);
        string line;
        // Ends on the quit command, on any other setting of QuitRequested, or when input runs out
        // and ReadLine returns null.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces collapse, so no argument can hold a space.
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            // A missing word (index out of range), a bad number or an unknown object only prints
            // its message, and the loop reads the next line.
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            // Saving after every command, even a failed one, keeps the prefs file current if the
            // process is stopped without quit.
            PlayerPrefs.Save();
        }
        PlayerPrefs.Save();
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            // A tap or a ride happens between frames: a scene that has just loaded has started first.
            case "call":
                Engine.Frame();
                // The words after the method name become its arguments; "call X M" passes an empty
                // array and so picks a method with no parameters.
                Host.Call(words[1], words[2], words[3..]);
                Engine.Frame();
                break;
            case "click":
                Engine.Frame();
                Host.Click(words[1]);
                Engine.Frame();
                break;
            case "wait":
                Host.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "ride":
                Engine.Frame();
                // One ride by default; a count of zero or less rides none. A failed ride does not
                // stop the loop, and the next try heads for the same checkpoint.
                for (int i = words.Length > 1 ? int.Parse(words[1]) : 1; i > 0; i--)
                {
                    Console.WriteLine(Host.Ride() ? "reached the checkpoint" : "did not get there");
                }
                break;
            case "key":
                // Enum.Parse is case-sensitive here, and any second word other than "down" lets
                // the key go.
                Engine.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]), words[2] == "down");
                Engine.Frame();
                break;
            case "axis":
                // The axis keeps this value over later frames until it is set again; a ride leaves
                // both axes at zero.
                Engine.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "screen":
                Console.WriteLine(Host.Screen());
                break;
            case "prefs":
                Console.WriteLine(Host.Prefs());
                break;
            case "quit":
                // Only sets the flag; the loop condition ends the session and the final save still
                // runs.
                Engine.QuitRequested = true;
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
    }
}
