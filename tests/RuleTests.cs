/*
 * Each test resumes play from a point set by the two arguments to Resume, drives frames and input
 * through the statically imported Game helpers, waits on conditions with Until, and then asserts
 * on scene objects.
 */
using UnityEngine;
using Xunit;
using static Game;
using Object = UnityEngine.Object;

/// <summary>The rules that play rests on, related cases grouped.</summary>
public class RuleTests
{
    [Fact]
    public void AltarSelectorWrapsAndJumpTurnsAPieceByOneStepWrappingAtEight()
    {
        Resume(2, 2);
        Altar altar = Object.FindObjectOfType<Altar>();
        Until(() => !Caveman.enabled, 1);
        Until(() => Selected(altar) == 8, 1);
        Run(1);
        Until(() => Selected(altar) != 8, 1);
        Assert.Equal(0, Selected(altar));
        Until(() => Selected(altar) == 1, 1);
        Run(1);
        Until(() => Selected(altar) != 1, 0, 1);
        Assert.Equal(7, Selected(altar));

        // The eighth PuzzlePiece under the altar, matching the selection of 7 asserted just above.
        PuzzlePiece piece = altar.GetComponentsInChildren<PuzzlePiece>()[7];
        // Eight presses cover a full cycle, so the wrap from 7 back to 0 happens once whatever the
        // starting factor is.
        for (int turn = 0; turn < 8; turn++)
        {
            int factor = piece.rotationFactor;
            Run(1, press: "Jump");
            Assert.Equal((factor + 1) % 8, piece.rotationFactor);
            // Each step is 45 degrees: factor 2 gives π/2, so the local right axis should map to
            // (0, 1).
            double angle = piece.rotationFactor * System.Math.PI / 4;
            Assert.True(piece.transform.localRotation * Vector3.right == new Vector3((float)System.Math.Cos(angle), (float)System.Math.Sin(angle)));
        }
    }

    [Fact]
    public void CameraMirrorsTheDeadZoneFacingLeftAndStaysInsideTheLevel()
    {
        Resume(2, 1);
        Run(60, -1);
        Run(30);
        // The last argument is decimal precision, so the camera must sit within about 0.005 of one
        // unit left of the caveman.
        Assert.Equal(Caveman.transform.position.x - 1, At("Main Camera").x, 2);

        Resume(3, 0);
        Run(120, -1);
        Assert.Equal(9, At("Main Camera").x, 2);

        Resume(2, 3);
        Run(1);
        Assert.Equal(57, At("Main Camera").x, 2);
        Until(() => Caveman.transform.position.x > 61.9f || Scene == 3);
        // The camera stays at 57 for the whole walk past x 61.9 or until the scene changes to 3.
        Assert.Equal(57, At("Main Camera").x, 2);
    }

    [Fact]
    public void SummonNeedsAFullHoldAndAGrantedSpirit()
    {
        Resume(3, 0);
        Run(30, 0, -1);
        Run(1);
        Run(30, 0, -1);
        Run(1);
        Assert.Null(Object.FindObjectOfType<MammothActor>());
        Assert.True(Caveman.enabled);

        Resume(2, 0);
        Run(60, 0, -1);
        Assert.Null(Object.FindObjectOfType<FoxActor>());
        Assert.True(Caveman.enabled);
    }

    [Fact]
    public void TheWindWithoutATorchDoesNothing()
    {
        Resume(2, 0);
        BurnLeaves();
        UseHolster();
        Assert.False(Caveman.IsTorchEquipped);
        Until(() => Caveman.transform.position.x > 28, 1);
        Assert.True(Caveman.enabled);
        Assert.Null(GameObject.Find("Leaves"));
    }
}
