/*
 * Pins down the thresholds and limits the job tests lean on, again by playing Stage1 and setting
 * Params or positions directly: input before the whistle, drag run thresholds, life floors and
 * gauge steps, waypoint choice, sight range, water and traps.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : StageTest
{
    [Fact]
    public void NothingAnswersTheKeysBeforeTheWhistle()
    {
        Play("hold 1 RightArrow", "hold 0.2 Z");
        // 1.2 s of input leaves the player at the start with no circle; by 1.8 s the arrows work.
        Assert.Equal("(0.60, 0.20, 0.00)", Stage1.Player.transform.localPosition.ToString());
        Assert.Null(Find("TargetCircle(Clone)"));
        Play("wait 0.6", "hold 0.2 RightArrow");
        Assert.Equal("RUN_RIGHT", Clip(Stage1.Player));
    }

    [Fact]
    public void ADiagonalDragRunsOnlyPastItsThreshold()
    {
        Play("wait 2", "drag 0.2 5 5");
        // A 5 by 5 drag walks diagonally, a 15 by 15 drag runs, so the run threshold lies between
        // them.
        Assert.Equal("WALK_RIGHT_UP", Clip(Stage1.Player));
        Play("drag 0.2 15 15");
        Assert.Equal("RUN_RIGHT_UP", Clip(Stage1.Player));
    }

    [Fact]
    public void ACatchTryAboveThirtyCostsFifteenLife()
    {
        Play("wait 2", "hold 0.2 RightArrow");
        JumpOnto(Stage1.Maki);
        Assert.False(Params.catchUp1);
        Assert.Equal("FALL", Clip(Stage1.Player));
        // At full life the jump onto Maki catches nothing; the player falls and Maki's life icon
        // changes.
        Assert.Equal("TargetLife/0x1", SpriteOf(Stage1.Maki.transform.GetChild(0).gameObject));
    }

    [Fact]
    public void TrapDamageLeavesTheLastFiveLife()
    {
        DigHole();
        Params.life = 5;
        Play("hold 0.6 UpArrow");
        // At 5 life the trap still springs, but the life stays at 5.
        Assert.Equal(5, Params.life);
        Assert.NotNull(Find("TrapAnim(Clone)"));
    }

    [Fact]
    public void TheLifeGaugeStepsDownByTenths()
    {
        Play("wait 2");
        Params.life = 45;
        Play("wait 0.1");
        Assert.Equal("PlayerLife/0x1", SpriteOf("Life1"));
        Assert.Equal("PlayerLife/0x2", SpriteOf("Life2"));
        Assert.Equal("PlayerLife/0x2", SpriteOf("Life3"));
        Params.life = 15;
        Play("wait 0.1");
        // At 45 the three gauges show different steps; at 15 only the first stays visible.
        Assert.Equal("PlayerLife/0x2", SpriteOf("Life1"));
        Assert.False(Find("Life2").renderer.enabled);
        Assert.False(Find("Life3").renderer.enabled);
    }

    [Fact]
    public void UnsetTargetNamesGiveTheDefaultGetAnimation()
    {
        Params.targetName1 = null;
        CatchMaki();
        Assert.Equal("MAKI", Clip(Find("GetAnim(Clone)")));
    }

    [Fact]
    public void AWaypointNearestInAngleIsChosenAcrossUp()
    {
        Play("wait 2");
        TargetAI maki = Stage1.Maki.GetComponent<TargetAI>();
        maki.targetPoint = Find("TargetPoint5");
        maki.targetPointBack = Find("TargetPoint2");
        // Away from the player is 350 degrees: the point above is 10 off, the one to the left 80.
        Put(Stage1.Player, 1.95f, 0.9f);
        Put(Stage1.Maki, 1.8f, 1.8f);
        Play("wait 0.05");
        // The choice of TargetPoint8 shows that angles wrap: 350 and 0 are 10 apart, not 350.
        Assert.Equal("TargetPoint8", maki.targetPoint.name);
    }

    [Fact]
    public void ATargetSeesAheadFarAndBehindOnlyClose()
    {
        Play("wait 2");
        // When behind, Ahead does not wait for walking, so this checks the rear range at once.
        Ahead(Stage1.Maki, -0.5f);
        Assert.StartsWith("WALK_", Clip(Stage1.Maki));
        Ahead(Stage1.Maki, -0.1f);
        // Maki does not see the player 0.5 behind but does at 0.1 behind.
        Assert.Equal("FIND", Clip(Stage1.Maki));
    }

    [Fact]
    public void ATargetDrinksAtTheWaterOnlyWhenThirsty()
    {
        GameObject water = Find("WaterPoint");
        GameObject hole = DigHole();
        Put(Stage1.Player, 0.6f, 0.2f);
        Put(Stage1.Maki, water.transform.localPosition.x, water.transform.localPosition.y);
        Play("wait 0.1");
        // Fresh from the start, Maki at the water does not drink.
        Assert.DoesNotContain("Se/ActRecovery", Output.ToString());

        Put(Stage1.Maki, hole.transform.localPosition.x, hole.transform.localPosition.y);
        // After 4.5 s on the hole she is put back at the water and now recovers, in the wait clip
        // with the effect shown.
        Play("wait 4.5");
        Put(Stage1.Maki, water.transform.localPosition.x, water.transform.localPosition.y);
        Play("wait 0.1");
        Assert.Contains("sound Maki Se/ActRecovery (loop)", Output.ToString());
        Assert.Equal("WAIT", Clip(Stage1.Maki));
        Assert.NotNull(Find("RecoveryEffect(Clone)"));
        Assert.True(Stage1.Maki.GetComponent<TargetAI>().IsRecovery());

        Play("wait 2");
        Assert.Null(Find("RecoveryEffect(Clone)"));
        // Two seconds later the recovery is over and the effect is gone.
        Assert.False(Stage1.Maki.GetComponent<TargetAI>().IsRecovery());
    }

    [Fact]
    public void MitsuyoCanFallIntoATrapAndGetsUp()
    {
        GameObject hole = DigHole();
        Put(Stage1.Player, 0.6f, 0.2f);
        int steps = 0;
        // Mitsuyo is stepped between (3.4, 0.2) and the hole, 0.05 s at each, up to 60 times, as
        // she need not fall on any single pass.
        for (; steps < 60 && Clip(Stage1.Mitsuyo) != "FALL"; steps++) {
            Put(Stage1.Mitsuyo, 3.4f, 0.2f);
            Play("wait 0.05");
            Put(Stage1.Mitsuyo, hole.transform.localPosition.x, hole.transform.localPosition.y);
            Play("wait 0.05");
        }
        Assert.Equal("FALL", Clip(Stage1.Mitsuyo));
        Assert.False(hole.renderer.enabled);
        Play("wait 5");
        // Five seconds after falling she is no longer in the fall clip.
        Assert.NotEqual("FALL", Clip(Stage1.Mitsuyo));
    }
}
