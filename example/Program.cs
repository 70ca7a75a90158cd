// The start: builds the scene, then reads commands from standard input, one a line (see README.md).
// An optional argument names another words file.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

// With no argument, words.txt beside the executable is used.
var scene = new GhostScene(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "words.txt"));
string line;
// Reading stops at the end of input or once the app has quit, as escape followed by a number
// command can do.
while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    // A missing number reads as 0, so "heading 40" sets magnetic 40 and true 0. A word that is not
    // a number makes float.Parse throw.
    float Number(int i) => i < words.Length ? float.Parse(words[i], CultureInfo.InvariantCulture) : 0;
    switch (words[0])
    {
        case "heading": Compass.SetDeviceHeading(Number(1), Number(2)); break;
        // The key is held only for the next frame, so it acts on the next number command.
        case "escape": Input.Hold(KeyCode.Escape); break;
        case "spawn": scene.OrbManager.ForceSpawn = true; break;
        case "rate": scene.Rate.GoToPlayStore(); break;
        case "later": scene.Rate.HideRateCanvas(); break;
        default:
            // Any other number is seconds of game time to play before the screen is printed. For
            // example, "1.5" plays 90 frames of 1/60 s.
            if (!float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            {
                Console.WriteLine("commands: N (seconds), heading M [T], escape, spawn, rate, later");
                break;
            }
            Engine.Run(seconds);
            Console.Write(scene.Screen());
            break;
    }
}
