using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is one world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes through the engine stand-in, as the start does.</summary>
static class Game
{
    static Game()
    {
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        Engine.Scenes = Scenes.All;
    }

    static StringWriter console = new StringWriter();
    public static string SaveFile => Path.Combine(Application.dataPath, "data.cp");
    public static int Scene => SceneManager.GetActiveScene().buildIndex;
    public static CaveManActor Caveman => Object.FindObjectOfType<CaveManActor>();
    public static Vector3 At(string name) => GameObject.Find(name).transform.position;

    /// <summary>A new world at the title, after its first frame; a scene above 0 is saved as progress first.</summary>
    public static void Title(int scene = 0, int checkPoint = 0)
    {
        Console.SetOut(console = new StringWriter());
        Engine.Reset();
        File.Delete(SaveFile);
        if (scene > 0)
        {
            new XmlManager { scene = scene, checkPoint = checkPoint }.Save();
        }
        Engine.Load(0);
        Run(1);
    }

    /// <summary>Resume, clicked on the title, opens the saved scene.</summary>
    public static void Resume(int scene, int checkPoint)
    {
        Title(scene, checkPoint);
        Engine.Click("Resume");
        Run(checkPoint == 0 ? 125 : 1);
    }

    public static void Run(int frames, float horizontal = 0, float vertical = 0, string press = null)
    {
        Engine.Hold(horizontal, vertical);
        for (int i = 0; i < frames; i++)
        {
            if (i == 0 && press != null)
            {
                Engine.Press(press);
            }
            Engine.Step();
        }
        // The engine prints exceptions, as Unity's console would.
        Assert.Equal("", console.ToString());
    }

    /// <summary>Holds the input until done, for 50 s at the most.</summary>
    public static void Until(Func<bool> done, float horizontal = 0, float vertical = 0)
    {
        for (int i = 0; i < 3000 && !done(); i++)
        {
            Run(1, horizontal, vertical);
        }
        Assert.True(done());
    }

    /// <summary>Walks the caveman near x, then taps right until he reaches it, facing right.</summary>
    public static void WalkTo(float x)
    {
        Until(() => Caveman.transform.position.x < x - 1, -1);
        Until(() => Caveman.transform.position.x > x - 1, 1);
        Run(30);
        while (Caveman.transform.position.x < x)
        {
            Run(1, 1);
            Run(10);
        }
    }

    /// <summary>Up in front of the level's holster.</summary>
    public static void UseHolster()
    {
        WalkTo(10.6f);
        Run(5, 0, 1);
        Run(1);
    }

    /// <summary>The level's leaves burn away under the torch from the holster.</summary>
    public static void BurnLeaves()
    {
        UseHolster();
        Until(() => Caveman.transform.position.x > 18.5f, 1);
        Run(70);
    }

    /// <summary>The altar piece that the selector stands in front of.</summary>
    public static int Selected(Altar altar)
    {
        Vector3 selector = altar.transform.Find("PieceSelector").position;
        return Array.FindIndex(altar.GetComponentsInChildren<PuzzlePiece>(), p => p.transform.position + Vector3.back * 1.5f == selector);
    }

    /// <summary>Holding Down on the ground summons the spirit, or dismisses it.</summary>
    public static void HoldDown() => Run(40, 0, -1);
}
