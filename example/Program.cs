// The start: stands where the Unity player stands. It gives the engine stand-in the game's scenes, loads scene 0,
// and runs frames at 60 a second, reading the player's input from standard input one line at a time:
//     N [left|right] [up|down] [jump] [pause] [submit] [click:NAME]
// After each line it prints one line of what the screen shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Console.WriteLine ("save file: " + Path.Combine (Application.dataPath, "data.cp"));
Engine.Scenes = Scenes.All;
Engine.Load (0);
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine ()) != null)
{
    string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || words[0].StartsWith ("#"))
    {
        continue;
    }
    Engine.Hold (words.Contains ("left") ? -1 : words.Contains ("right") ? 1 : 0, words.Contains ("down") ? -1 : words.Contains ("up") ? 1 : 0);
    for (int frame = 0; frame < int.Parse (words[0]) && !Engine.QuitRequested; frame++)
    {
        // A button press or a click acts on the first frame of the line.
        foreach (string word in frame == 0 ? words.Skip (1) : Enumerable.Empty<string> ())
        {
            if (word.StartsWith ("click:"))
            {
                Engine.Click (word.Substring (6));
            }
            else if (word == "jump" || word == "pause" || word == "submit")
            {
                Engine.Press (char.ToUpper (word[0]) + word.Substring (1));
            }
        }
        Engine.Step ();
    }
    Console.WriteLine (Screen ());
    Console.Out.Flush ();
}

static string At (Component c) => $"({c.transform.position.x:F2},{c.transform.position.y:F2})";

// The torch and its light: its range and intensity while it burns.
static string Torch (CaveManActor caveman)
{
    Light light = caveman.GetComponentInChildren<Light> ();
    return !caveman.IsTorchEquipped ? "off" : light.enabled ? $"on({light.range:F2},{light.intensity:F2})" : "out";
}

static string Screen ()
{
    CaveManActor caveman = Object.FindObjectOfType<CaveManActor> ();
    Actor spirit = (Actor) Object.FindObjectOfType<FoxActor> () ?? Object.FindObjectOfType<MammothActor> ();
    GameObject menu = GameObject.Find ("Menu"), splash = GameObject.Find ("Splash");
    GameObject selected = Object.FindObjectOfType<EventSystem> ()?.currentSelectedGameObject;
    Altar altar = Object.FindObjectOfType<Altar> ();
    var parts = new[]
    {
        $"t={Time.time:F2} scene={UnityEngine.SceneManagement.SceneManager.GetActiveScene ().buildIndex}",
        caveman ? $"caveman={At (caveman)} {(caveman.transform.localScale.x < 0 ? "left" : "right")} control={(caveman.enabled ? "on" : "off")} torch={Torch (caveman)}" : "caveman=-",
        spirit ? $"spirit={spirit.name}{At (spirit)}" : "spirit=-",
        string.Join (" ", Object.FindObjectsOfType<Interactable> ().Select (i => i.name + At (i))),
        Camera.main ? $"camera={Camera.main.transform.position.x:F2}" : "",
        menu ? $"pause={(menu.transform.GetChild (0).gameObject.activeSelf ? "shown" : "hidden")}" : "",
        selected ? $"selected={selected.name}" : "",
        splash ? $"splash={string.Join (",", Enumerable.Range (0, 2).Select (splash.transform.GetChild).Where (p => p.gameObject.activeSelf).Select (p => p.name).DefaultIfEmpty ("-"))}" : "",
        altar ? $"altar={(altar.transform.GetChild (0).GetComponent<Light> ().enabled ? "lit" : "dark")} pieces={string.Join ("", altar.GetComponentsInChildren<PuzzlePiece> ().Select (p => p.rotationFactor))}" : "",
    };
    return string.Join (" ", parts.Where (p => p != ""));
}
