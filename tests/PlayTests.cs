using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Game;
using Object = UnityEngine.Object;

/// <summary>One test for each thing the player does, each played from the title as the start plays it.</summary>
public class PlayTests
{
    [Fact]
    public void TitleShowsTheSplashPagesThenSelectsStartWithoutProgress()
    {
        Title();
        // Title deletes the save file and saves nothing for scene 0, so the file must have been
        // written by the title's first frame.
        Assert.True(File.Exists(SaveFile));
        Transform splash = GameObject.Find("Splash").transform;
        // After 101 frames the first splash page shows; after 501 the second has replaced it, and
        // by 901 a button is selected.
        Run(100);
        Assert.True(splash.GetChild(0).gameObject.activeSelf);
        Assert.False(splash.GetChild(1).gameObject.activeSelf);
        Run(400);
        Assert.False(splash.GetChild(0).gameObject.activeSelf);
        Assert.True(splash.GetChild(1).gameObject.activeSelf);
        Run(400);
        Assert.Equal("Start", Object.FindObjectOfType<EventSystem>().currentSelectedGameObject.name);
        // GameObject.Find sees only active objects, so null means Resume is absent or hidden.
        Assert.Null(GameObject.Find("Resume"));

        // Saving scene 2, checkpoint 1 before the title loads makes the title select Resume
        // instead of Start.
        Title(2, 1);
        Run(900);
        Assert.Equal("Resume", Object.FindObjectOfType<EventSystem>().currentSelectedGameObject.name);
    }

    [Fact]
    public void NewGamePlaysTheIntroIntoTheLevel()
    {
        Title();
        Run(900);
        Run(1, press: "Submit");
        Assert.Equal(1, Scene);
        Run(300);
        // During the intro the caveman is moved with his behaviour disabled, and he only has the
        // torch after a further 300 frames.
        Assert.False(Caveman.enabled);
        Assert.False(Caveman.IsTorchEquipped);
        Assert.True(Caveman.transform.position.x > 4);
        Run(300);
        Assert.True(Caveman.IsTorchEquipped);
        float bubbleX = At("Bubble").x;
        Run(400);
        Assert.True(GameObject.Find("Bubble").GetComponent<Animator>().GetBool("isOn"));
        Assert.True(At("Bubble").x > bubbleX);
        Until(() => Scene == 2);
        // Gives the level the same 125 frames that Resume allows for a checkpoint-0 start before
        // control is checked.
        Run(125);
        Assert.True(Caveman.enabled);
        Assert.Equal(8, Caveman.transform.position.x, 2);
    }

    [Fact]
    public void ResumeOpensTheSavedCheckpoint()
    {
        Resume(2, 1);
        Assert.Equal(2, Scene);
        // Checkpoint 1 of scene 2 puts the caveman at (29.5, 0.75); the checkpoint test below
        // saves it once he passes x 29.2.
        Assert.Equal(29.5f, Caveman.transform.position.x, 2);
        Assert.Equal(.75f, Caveman.transform.position.y, 2);
        Assert.True(Caveman.enabled);
    }

    [Fact]
    public void WalkAndJumpAreStoppedByGroundAndWalls()
    {
        Resume(3, 0);
        Run(120, -1);
        // Holding left for 120 frames ends against the wall at x 0.4 instead of walking off the
        // level.
        Assert.Equal(.4f, Caveman.transform.position.x, 2);
        Run(1, press: "Jump");
        Run(20);
        Assert.True(Caveman.transform.position.y > 1.4f);
        Run(60);
        // Back on the ground, at the same height of 0.75 that the checkpoint uses.
        Assert.Equal(.75f, Caveman.transform.position.y, 2);
    }

    [Fact]
    public void CameraFollowsPastTheDeadZone()
    {
        Resume(2, 0);
        Assert.Equal(9, At("Main Camera").x, 2);
        Run(60, 1);
        Run(30);
        // After walking right and 30 still frames, the camera rests one unit ahead of the caveman.
        Assert.Equal(Caveman.transform.position.x + 1, At("Main Camera").x, 2);
    }

    [Fact]
    public void ThePusherMovesTheLightBoxButNotTheHeavyRock()
    {
        Resume(2, 0);
        Run(120, 1);
        Assert.True(At("Box").x > 16);
        Run(240, -1);
        // Walking back left, the caveman stops at x 1.7 against the rock, which stays at 0.9.
        Assert.Equal(.9f, At("Rock").x, 3);
        Assert.Equal(1.7f, Caveman.transform.position.x, 2);
    }

    [Fact]
    public void UpInFrontOfTheHolsterTakesItsTorchThenHandsItBack()
    {
        Resume(2, 0);
        // Taken before the holster is used, because transform.Find also finds the torch once it is
        // inactive, where GameObject.Find would not.
        Transform holsterTorch = GameObject.Find("Holster").transform.Find("Torch");
        UseHolster();
        Assert.True(Caveman.IsTorchEquipped);
        Assert.False(holsterTorch.gameObject.activeSelf);
        Run(5, 0, 1);
        Assert.False(Caveman.IsTorchEquipped);
        Assert.True(holsterTorch.gameObject.activeSelf);

        // An empty holster gives no torch; a full one, or one without a Torch, takes none.
        holsterTorch.gameObject.SetActive(false);
        // Each Run(1) releases Up for a frame between uses of the holster.
        Run(1);
        Run(5, 0, 1);
        Assert.False(Caveman.IsTorchEquipped);
        holsterTorch.gameObject.SetActive(true);
        Run(1);
        // With the torch back, the caveman takes it again; reactivating it next fills the holster
        // while he still holds his own, so that Up takes nothing.
        Run(5, 0, 1);
        holsterTorch.gameObject.SetActive(true);
        Run(1);
        Run(5, 0, 1);
        Assert.True(Caveman.IsTorchEquipped);
        Object.Destroy(holsterTorch.gameObject);
        // Destroy only takes effect at the end of the frame, so this frame runs before the
        // holster, now without a Torch, is used.
        Run(1);
        Run(5, 0, 1);
        Assert.True(Caveman.IsTorchEquipped);
    }

    [Fact]
    public void TheTorchBurnsTheLeavesAwayAndReleasesTheWind()
    {
        Resume(2, 0);
        Wind wind = Object.FindObjectOfType<Wind>();
        Assert.False(wind.enabled);
        BurnLeaves();
        // Null means the leaves are destroyed or inactive.
        Assert.Null(GameObject.Find("Leaves"));
        Assert.True(wind.enabled);
    }

    [Fact]
    public void TheWindBlowsOutTheTorchAndRestartsTheScene()
    {
        Resume(2, 0);
        BurnLeaves();
        Until(() => !Caveman.enabled, 1);
        Assert.False(Caveman.GetComponentInChildren<Light>().enabled);
        // 95 frames cover the restart, after which the leaves are back and the caveman is at the
        // start without a torch.
        Run(95);
        Assert.NotNull(GameObject.Find("Leaves"));
        Assert.True(Caveman.transform.position.x < 8);
        Assert.False(Caveman.IsTorchEquipped);
    }

    [Fact]
    public void SolvingTheAltarGrantsTheFox()
    {
        Resume(2, 2);
        Altar altar = Object.FindObjectOfType<Altar>();
        Until(() => !Caveman.enabled, 1);
        Assert.True(altar.transform.GetChild(0).GetComponent<Light>().enabled);
        PuzzlePiece[] pieces = altar.GetComponentsInChildren<PuzzlePiece>();
        // At most ten pieces: the selected one is turned with Jump until its rotationFactor is 0,
        // then right is held until the selector moves on or the solved altar frees the caveman.
        for (int step = 0; step < 10 && !Caveman.enabled; step++)
        {
            int selected = Selected(altar);
            while (pieces[selected].rotationFactor != 0)
            {
                Run(1, press: "Jump");
            }
            Run(1);
            Until(() => Caveman.enabled || Selected(altar) != selected, 1);
        }
        Assert.False(altar.transform.GetChild(0).GetComponent<Light>().enabled);
        Assert.True(Caveman.enabled);
        Assert.Same(altar.soulAnimalReward, Caveman.spiritAnimal);
    }

    [Fact]
    public void HoldingDownSummonsAndDismissesTheSpiritAndAPitDismissesIt()
    {
        Resume(2, 1);
        // Assigned directly, so the test skips solving the altar.
        Caveman.spiritAnimal = Object.FindObjectOfType<Altar>().soulAnimalReward;
        HoldDown();
        FoxActor fox = Object.FindObjectOfType<FoxActor>();
        Assert.NotNull(fox);
        Assert.False(Caveman.enabled);
        // While the spirit is out, the caveman is disabled and the camera follows the fox.
        Assert.Same(fox.transform, Camera.main.GetComponent<CameraController>().target);
        Run(20);
        HoldDown();
        Run(1);
        Assert.Null(Object.FindObjectOfType<FoxActor>());
        Assert.True(Caveman.enabled);
        Assert.Same(Caveman.transform, Camera.main.GetComponent<CameraController>().target);

        HoldDown();
        Run(20);
        // Walking the fox right into the pit dismisses it, which gives control back to the
        // caveman.
        Until(() => Object.FindObjectOfType<FoxActor>() == null, 1);
        Assert.True(Caveman.enabled);
    }

    [Fact]
    public void TheFoxSticksToTheWallThenJumpsAwayFromIt()
    {
        Resume(2, 2);
        Caveman.spiritAnimal = Object.FindObjectOfType<Altar>().soulAnimalReward;
        HoldDown();
        Transform fox = Object.FindObjectOfType<FoxActor>().transform;
        Until(() => fox.position.x > 45, 1);
        Run(1, 1, press: "Jump");
        // Just short of x 48.59 is where the fox meets the wall; three more frames pressing into
        // it make it stick.
        Until(() => fox.position.x > 48.59f, 1);
        Run(3, 1);
        Vector3 stuck = fox.position;
        Run(5, -1);
        // Holding away from the wall for five frames leaves the fox in place, to three decimal
        // places.
        Assert.Equal(stuck.x, fox.position.x, 3);
        Run(1, -1, press: "Jump");
        Run(10, -1);
        Assert.True(fox.position.x < stuck.x - .5f);
        Assert.True(fox.position.y > stuck.y);
    }

    [Fact]
    public void TheMammothPushesTheHeavyRockIntoTheTrench()
    {
        Resume(3, 0);
        HoldDown();
        Assert.NotNull(Object.FindObjectOfType<MammothActor>());
        // Below y -0.7 the rock has dropped into the trench, and its x shows that it was pushed
        // there.
        Until(() => At("Rock").y < -.7f, 1);
        Assert.True(At("Rock").x > 14.75f);
    }

    [Fact]
    public void ACheckpointSavesTheSceneAndItself()
    {
        Resume(2, 0);
        Until(() => Caveman.transform.position.x > 29.2f, 1);
        XmlManager save = XmlManager.Load();
        Assert.Equal(2, save.scene);
        Assert.Equal(1, save.checkPoint);
    }

    [Fact]
    public void FallingIntoThePitRestartsAtTheLastCheckpoint()
    {
        Resume(2, 1);
        // The overloaded == treats a destroyed object as null, so this waits for the caveman to be
        // destroyed in the pit.
        Until(() => Caveman == null, 1);
        Run(95);
        Assert.Equal(29.5f, Caveman.transform.position.x, 2);
        Assert.True(Caveman.enabled);
    }

    [Fact]
    public void PauseFreezesAndItsButtonsResumeRestartAndQuit()
    {
        Resume(2, 1);
        GameObject canvas = GameObject.Find("Menu").transform.GetChild(0).gameObject;
        Run(1, press: "Pause");
        Assert.True(canvas.activeSelf);
        Run(10, 1);
        // Held input during the pause leaves him exactly at the checkpoint.
        Assert.Equal(29.5f, Caveman.transform.position.x, 3);
        Assert.True(Engine.Click("Resume"));
        Assert.False(canvas.activeSelf);
        Assert.True(Caveman.enabled);

        Run(10, 1);
        Run(1, press: "Pause");
        Engine.Click("Restart");
        // One frame after Restart he is back at the checkpoint and the pause canvas is hidden.
        Run(1);
        Assert.Equal(29.5f, Caveman.transform.position.x, 3);
        Assert.False(GameObject.Find("Menu").transform.GetChild(0).gameObject.activeSelf);

        Run(1, press: "Pause");
        Engine.Click("Quit");
        Assert.True(Engine.QuitRequested);
        // Quitting leaves the saved scene and checkpoint as they were.
        XmlManager save = XmlManager.Load();
        Assert.Equal(2, save.scene);
        Assert.Equal(1, save.checkPoint);
    }

    [Fact]
    public void TheDugoutCarriesItsRiderBackToTheTitle()
    {
        Resume(3, 1);
        Until(() => At("Dugout").x > 26.8f, 1);
        Run(1, 1, press: "Jump");
        // Standing on something above y 1 means he has landed on the dugout.
        Until(() => Caveman.CollisionData.bottom && Caveman.transform.position.y > 1, 1);
        Until(() => At("Dugout").x > 130);
        Assert.Equal(At("Dugout").y + 1, Caveman.transform.position.y, 2);
        // Over the trip the rider stays one unit above the dugout and within 1.5 of its centre.
        Assert.InRange(Caveman.transform.position.x - At("Dugout").x, -1.5f, 1.5f);
        Until(() => Scene == 0);
    }

    [Fact]
    public void TheTorchLightSweepsItsRangeAndDipsItsIntensity()
    {
        Resume(3, 0);
        Light light = Caveman.GetComponentInChildren<Light>();
        var ranges = new float[240];
        var intensities = new float[240];
        for (int i = 0; i < 240; i++)
        {
            Run(1);
            ranges[i] = light.range;
            intensities[i] = light.intensity;
        }
        Assert.InRange(ranges.Min(), 3, 3.5f);
        Assert.InRange(ranges.Max(), 5.5f, 6);
        // Rounded to four places, the intensity only ever takes the two values 0.8333 and 1.
        Assert.Equal(new[] { .8333, 1 }, intensities.Select(i => System.Math.Round(i, 4)).Distinct().Order());
    }

    [Fact]
    public void BurningAThornBushStartsItsBurnAnimation()
    {
        Engine.Reset();
        // Built directly after a reset, without loading a scene, so only the bush and its Animator
        // are involved.
        var bush = new GameObject("Thorn bush");
        Animator animator = bush.AddComponent<Animator>();
        bush.AddComponent<ThornBushManager>().Burn();
        Assert.True(animator.GetBool("Burn"));
    }
}
