/*
 * Plays the built Stage1 with scripted keys, drags and waits, moving objects directly where a case
 * needs a set-up, and checks clips, positions, sprites, Params and the printed sound log. Most
 * tests first wait 2 s so that input is taken, and the timed ones count from the stage build.
 */
using UnityEngine;
using Xunit;

/// <summary>One test a job, from the start's stage and input.</summary>
public class JobTests : StageTest
{
    [Fact]
    public void ArrowsRunADragWalksAndReleaseStands()
    {
        // The start x is 0.6, so 1 s of running right ends 0.45 to 0.55 further on.
        Play("wait 2", "hold 1 RightArrow");
        Assert.Equal("RUN_RIGHT", Clip(Stage1.Player));
        Assert.InRange(Stage1.Player.transform.localPosition.x, 1.05f, 1.15f);
        Play("wait 0.1");
        Assert.Equal("STOP_RIGHT", Clip(Stage1.Player));
        // A 1 s drag straight up walks rather than runs, lifting y from 0.2 by about 0.1.
        Play("drag 1 0 10");
        Assert.Equal("WALK_UP", Clip(Stage1.Player));
        Assert.InRange(Stage1.Player.transform.localPosition.y, 0.28f, 0.32f);
    }

    [Fact]
    public void ZThrowsTheCircleAndThePlayerJumpsToItAndLands()
    {
        Play("wait 2", "hold 0.2 RightArrow", "hold 0.5 Z");
        GameObject circle = Find("TargetCircle(Clone)");
        Vector3 from = Stage1.Player.transform.localPosition;
        // The circle lands 0.3 above the player's feet and 1.0 to 1.5 ahead.
        Assert.Equal(from.y + 0.3f, circle.transform.localPosition.y, 3);
        Assert.InRange(circle.transform.localPosition.x - from.x, 1.0f, 1.5f);
        Play("wait 1.5");
        // After 1.5 s the player stands at the circle's x and at the old y, in the fall clip.
        Assert.Equal(circle.transform.localPosition.x, Stage1.Player.transform.localPosition.x, 2);
        Assert.Equal(from.y, Stage1.Player.transform.localPosition.y, 3);
        Assert.Equal("FALL", Clip(Stage1.Player));
        Assert.Contains("sound Player Se/ActJump", Output.ToString());
        Assert.Contains("sound Player Se/ActFallDown", Output.ToString());
        // Unity's == reports a destroyed object as null, so this shows the circle is gone.
        Assert.True(circle == null);

        // Arrows pressed during the fall are ignored; 1.2 s later the same input runs.
        Play("hold 0.3 LeftArrow");
        Assert.Equal("FALL", Clip(Stage1.Player));
        Play("wait 1.2", "hold 0.3 LeftArrow");
        Assert.Equal("RUN_LEFT", Clip(Stage1.Player));
    }

    [Fact]
    public void LandingOnATargetCatchesItAndTheRoundEndsInCongratulations()
    {
        CatchMaki();
        Assert.Equal("WIN", Clip(Stage1.Player));
        Assert.Contains("sound Player Se/ActCutIn", Output.ToString());
        Assert.Contains("sound Maki Voice/Maki/Getting", Output.ToString());
        Assert.Equal("TargetIcon/0x3", SpriteOf("TimerIcon1"));
        Assert.Equal("MAKI", Clip(Find("GetAnim(Clone)")));
        // Mitsuyo's dash voice is expected only some seconds after the catch, not at once.
        Assert.DoesNotContain("Voice/Mitsuyo/Dush", Output.ToString());
        Play("wait 3");
        Assert.Contains("sound Mitsuyo Voice/Mitsuyo/Dush", Output.ToString());
        Assert.True(Stage1.Maki == null);

        // Times count from the stage build: the congratulation cut-in is up by 64.7 s and the
        // result by 71 s.
        PlayUntil(64.7f);
        Assert.Equal("Congratu", Clip(Find("CutIn")));
        PlayUntil(71);
        Assert.Equal("AVERAGE FPS = 30.00", Find("FpsResult").GetComponent<tk2dTextMesh>().text);
        Assert.True(Engine.quit);
        // After a win the game quits without offering the continue-or-exit choice.
        Assert.Null(Find("ContOrExit"));
    }

    [Fact]
    public void AnItemIsPickedUpAndSwappedForTheNext()
    {
        GameObject shovel = Find("Shovel");
        Play("wait 2");
        // (1.2, 0.6) is where the shovel is picked up.
        Put(Stage1.Player, 1.2f, 0.6f);
        Play("wait 0.1");
        // Params.item holds the picked object itself, which is hidden while carried.
        Assert.Same(shovel, Params.item);
        Assert.False(shovel.renderer.enabled);
        Assert.Equal("Shovel", SpriteOf("ItemIcon"));

        // Walking onto the rope swaps items: the shovel is shown again and left at the player's
        // spot, (2.4, 1.2).
        Put(Stage1.Player, 2.4f, 1.2f);
        Play("wait 0.5");
        Assert.Equal("Rope", Params.item.name);
        Assert.True(shovel.renderer.enabled);
        Assert.Equal(new Vector3(2.4f, 1.2f, 0).ToString(), shovel.transform.localPosition.ToString());
        Assert.Equal("Rope", SpriteOf("ItemIcon"));
    }

    [Fact]
    public void HoldingXSetsATrapAndAnEarlyReleaseCancels()
    {
        Play("wait 2");
        Put(Stage1.Player, 1.2f, 0.6f);
        // 0.5 s of X starts digging; releasing that early drops back to standing with no hole.
        Play("wait 0.1", "hold 0.5 X");
        Assert.Equal("TRAP", Clip(Stage1.Player));
        Assert.NotNull(Find("TrapProgress(Clone)"));
        Play("wait 0.1");
        Assert.Equal("STOP_DOWN", Clip(Stage1.Player));
        Assert.Null(Find("TrapProgress(Clone)"));
        Assert.Null(Find("TrapHole(Clone)"));

        // Held 2.5 s, the dig completes and the hole is placed under the player.
        Play("hold 2.5 X");
        GameObject hole = Find("TrapHole(Clone)");
        Assert.Equal(Stage1.Player.transform.localPosition.ToString(), hole.transform.localPosition.ToString());
        Assert.Equal("STOP_DOWN", Clip(Stage1.Player));
        Assert.Contains("Se/ActTrapComp", Output.ToString());
        Play("wait 1");
        // Standing still on the fresh hole costs no life.
        Assert.Equal(100, Params.life);

        // Pressed again in the 0.3 s before the hole is set, X starts no second dig.
        Play("hold 2.1 X", "wait 0.05", "hold 0.5 X", "wait 0.1");
        Assert.Null(Find("TrapProgress(Clone)"));
        Assert.Equal("STOP_DOWN", Clip(Stage1.Player));
    }

    [Fact]
    public void ATrapSpringsOnThePlayerAndOnATarget()
    {
        GameObject hole = DigHole();
        Assert.Equal(100, Params.life);
        // Walking back onto the hole springs it: life 100 falls to 95 and the hole is hidden
        // behind the trap animation.
        Play("hold 0.6 UpArrow");
        Assert.Equal(95, Params.life);
        Assert.False(hole.renderer.enabled);
        Assert.NotNull(Find("TrapAnim(Clone)"));

        Play("hold 2.5 X", "hold 0.6 DownArrow");
        // Maki is put at the player's x, where the second hole was dug, so the trap works on
        // targets too.
        Put(Stage1.Maki, Stage1.Player.transform.localPosition.x, 0.6f);
        Play("wait 0.1");
        Assert.Equal("FALL", Clip(Stage1.Maki));
        Assert.Contains("Voice/Maki/Damage", Output.ToString());
    }

    [Fact]
    public void TargetsPatrolThenSpotThePlayerAndFlee()
    {
        Play("wait 4");
        // By 4 s Maki is heading for a patrol point and has left her start.
        Assert.StartsWith("TargetPoint", Stage1.Maki.GetComponent<TargetAI>().targetPoint.name);
        Assert.NotEqual("(1.80, 2.40, 0.00)", Stage1.Maki.transform.localPosition.ToString());

        Ahead(Stage1.Maki, 0.5f);
        Assert.Equal("FIND", Clip(Stage1.Maki));
        Assert.Contains("sound Maki Se/ActPlayerIn", Output.ToString());
        GameObject reported = Stage1.Mitsuyo.GetComponent<MitsuyoAI>().targetPoint;
        // A target that spots the player moves Mitsuyo's goal to the player's position.
        Assert.Equal(Stage1.Player.transform.localPosition.ToString(), reported.transform.localPosition.ToString());

        Play("wait 1.5");
        Assert.StartsWith("RUN_", Clip(Stage1.Maki));
        Play("wait 3");
        // Three seconds of running take Maki more than 1.5 away.
        Assert.True(MathUtil.GetDistance(Stage1.Maki, Stage1.Player) > 1.5f);
    }

    [Fact]
    public void MitsuyoRunsToThePlayersFeetAndSearches()
    {
        Play("wait 2");
        Put(Stage1.Player, 0.6f, 1.8f);
        Play("wait 0.1");
        MitsuyoAI mitsuyo = Stage1.Mitsuyo.GetComponent<MitsuyoAI>();
        GameObject point = mitsuyo.targetPoint;
        // The goal at the player's feet is made by the Navigator itself, not taken from the patrol
        // points.
        Assert.True(point.GetComponent<Navigator>().CreatedSource);
        Assert.Equal("(0.60, 1.80, 0.00)", point.transform.localPosition.ToString());
        Assert.StartsWith("RUN_", Clip(Stage1.Mitsuyo));

        Play("wait 3");
        Assert.Equal("SEARCH", Clip(Stage1.Mitsuyo));
        // On arrival the goal is destroyed and Mitsuyo switches to searching.
        Assert.True(point == null);
        Assert.Contains("sound Mitsuyo Voice/Mitsuyo/Move", Output.ToString());
    }

    [Fact]
    public void TheTimerCountsDownWarnsAndEndsTheRound()
    {
        Play("wait 30");
        Assert.Equal("TimerNum/0x3", SpriteOf("TimerNum2"));
        Play("wait 0.5");
        // At 30.5 s the rest-30 message shows, with the countdown panel hidden.
        Assert.Equal("Rest30", Clip(Find("Message")));
        Assert.True(Find("Message").renderer.enabled);
        Assert.False(Find("TimeInform").renderer.enabled);

        Play("wait 23");
        // By 53.5 s the countdown panel is back with its looping tick, and time is not yet up.
        Assert.True(Find("TimeInform").renderer.enabled);
        Assert.Equal("TimeCount/0x2", SpriteOf("TimeCount"));
        Assert.Contains("sound TimeInform Se/TimeCount (loop)", Output.ToString());
        Assert.False(Params.timeUp);

        Play("wait 8");
        // Time is up by 61.5 s.
        Assert.True(Params.timeUp);
        Assert.Equal("TimerNum/0x0", SpriteOf("TimerNum3"));
    }

    [Fact]
    public void TheResultShowsTheFrameRateAndContReloadsAndExitQuits()
    {
        Play("wait 62");
        Assert.Equal("TimeUp", Clip(Find("CutIn")));
        Play("wait 6");
        Assert.False(Find("CutIn").renderer.enabled);
        Assert.Equal("AVERAGE FPS = 30.00", Find("FpsResult").GetComponent<tk2dTextMesh>().text);
        Assert.True(Find("FpsResult").renderer.enabled);

        GameObject player = Stage1.Player;
        Play("tap Cont", "wait 0.1");
        // Only output after the tap is searched, so the load at build time does not count.
        Assert.Contains("load Stage1", Output.ToString().Substring(Output.ToString().IndexOf("tap Cont")));
        // Continue rebuilds the stage, giving a new player object and clearing timeUp.
        Assert.NotSame(player, Stage1.Player);
        Assert.False(Params.timeUp);

        Play("wait 68", "tap Exit", "wait 1");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void TheHudShowsStageRadarMarkersAndFrameRate()
    {
        Play("wait 2");
        Assert.Equal("StageNum/0x0", SpriteOf("StageNum"));
        Assert.Equal("FPS = 30.00", Find("FpsCounter").GetComponent<tk2dTextMesh>().text);
        Put(Stage1.Player, 1.8f, 1.4f);
        Play("wait 0.1");
        Vector3 marker = Find("Target1").transform.localPosition;
        // A radar marker sits at the target's offset from the player scaled by 0.075, at z -0.1.
        Vector3 offset = (Stage1.Maki.transform.localPosition - Stage1.Player.transform.localPosition) * 0.075f;
        Assert.Equal(new Vector3(offset.x, offset.y, -0.1f).ToString(), marker.ToString());
        Assert.True(Find("Target1").renderer.enabled);

        Ahead(Stage1.Maki, 0.5f);
        // Being seen from 0.5 ahead and then standing 2.5 behind brings up the loupe, showing a
        // copy of Maki in her find clip.
        Ahead(Stage1.Maki, -2.5f);
        Assert.NotNull(Find("Loope1"));
        Assert.Equal("FIND", Clip(Find("MakiCopy(Clone)")));
        Assert.Contains("sound LoopeLayer Se/Loope", Output.ToString());
    }

    [Fact]
    public void BirdAndTortoiseMove()
    {
        GameObject bird = Find("Bird"), tortoise = Find("Tortoise");
        Play("wait 1");
        Assert.Equal("(7.94, 5.51, 0.00)", bird.transform.localPosition.ToString());
        Assert.InRange(tortoise.transform.localPosition.x, 3.6014f, 3.6016f);
    }
}

public class AutopilotTest : StageTest
{
    /// <summary>
    /// Passing true sets Stage1.Auto before the stage is built, so the player moves without input.
    /// </summary>
    public AutopilotTest() : base(true)
    {
    }

    [Fact]
    public void TheAutopilotWalksTheWaypoints()
    {
        Play("wait 5");
        Assert.StartsWith("RUN_", Clip(Stage1.Player));
        Assert.StartsWith("TargetPoint", Stage1.Player.GetComponent<PlayerAI>().targetPoint.name);
        // After 5 s the player runs toward a patrol point and is at (0.60, 1.24).
        Assert.Equal("(0.60, 1.24, 0.00)", Stage1.Player.transform.localPosition.ToString());
    }
}
