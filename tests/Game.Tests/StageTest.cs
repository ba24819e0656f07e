using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds Stage1 as the start does and plays input scripts on it; what the game prints is kept in Output.
/// </summary>
public abstract class StageTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly float loaded;
    protected readonly StringWriter Output = new StringWriter();

    protected StageTest() : this(false)
    {
    }

    protected StageTest(bool auto)
    {
        Console.SetOut(Output);
        Stage1.Auto = auto;
        Engine.Register("Stage1", Stage1.Build);
        Engine.Load("Stage1");
        loaded = Time.time;
        // The game's choices are random; the tests fix them, so that each run plays the same.
        UnityEngine.Random.seed = 1;
        foreach (GameObject target in new[] { Stage1.Maki, Stage1.Nana })
            typeof(BaseMotion).GetField("r", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(target.GetComponent<TargetAI>(), new System.Random(1));
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    /// <summary>Runs input script lines, as the start reads them.</summary>
    protected static void Play(params string[] lines)
    {
        Script.Run(new StringReader(string.Join("\n", lines)));
    }

    /// <summary>Runs until this many game seconds after the stage was built.</summary>
    protected void PlayUntil(float seconds)
    {
        Script.Frames(loaded + seconds - Time.time);
    }

    /// <summary>The newest active object of the name.</summary>
    protected static GameObject Find(string name)
    {
        GameObject found = null;
        foreach (GameObject go in Engine.Objects)
            if (go.name == name && go.activeInHierarchy)
                found = go;
        return found;
    }

    protected static void Put(GameObject go, float x, float y)
    {
        go.transform.localPosition = new Vector3(x, y, 0);
    }

    protected static string Clip(GameObject go)
    {
        tk2dAnimatedSprite anim = go.GetComponent<tk2dAnimatedSprite>();
        return anim.clips[anim.clipId].name;
    }

    protected static string SpriteOf(string name)
    {
        return SpriteOf(Find(name));
    }

    protected static string SpriteOf(GameObject go)
    {
        tk2dSprite sprite = go.GetComponent<tk2dSprite>();
        return sprite.spriteNames[sprite.spriteId];
    }

    /// <summary>
    /// Puts the player this far ahead of the target's facing (behind when negative) and runs a frame;
    /// ahead, it first waits for the target to walk, as it may be setting a trap.
    /// </summary>
    protected static void Ahead(GameObject target, float ahead)
    {
        for (int i = 0; i < 150 && !Clip(target).StartsWith("WALK_") && ahead > 0; i++)
            Play("wait 0.05");
        Vector3 at = target.transform.localPosition;
        float angle = target.GetComponent<TargetAI>().GetDirection() * 45 * Mathf.PI / 180;
        Put(Stage1.Player, at.x + ahead * Mathf.Sin(angle), at.y + ahead * Mathf.Cos(angle));
        Play("wait 0.05");
    }

    /// <summary>
    /// Throws the circle for 0.3 s and puts the target where the player will land, just before it lands;
    /// returns just after the landing.
    /// </summary>
    protected static void JumpOnto(GameObject target)
    {
        Play("hold 0.3 Z", "wait 0.6");
        Vector3 circle = Find("TargetCircle(Clone)").transform.localPosition;
        Put(target, circle.x, circle.y - 0.3f);
        Play("wait 0.4");
    }

    /// <summary>After the whistle: jumps onto Maki until she is caught, at most six tries.</summary>
    protected static void CatchMaki()
    {
        Play("wait 2", "hold 0.2 RightArrow");
        for (int i = 0; i < 6 && !Params.catchUp1; i++) {
            Play("wait 2.1");
            JumpOnto(Stage1.Maki);
        }
        Assert.True(Params.catchUp1);
    }

    /// <summary>After the whistle: picks up the Shovel and digs a hole at (1.4, 0.6), then steps off it.</summary>
    protected static GameObject DigHole()
    {
        Play("wait 2");
        Put(Stage1.Player, 1.2f, 0.6f);
        Play("wait 0.2");
        Put(Stage1.Player, 1.4f, 0.6f);
        Play("hold 3 X", "hold 0.6 DownArrow");
        return Find("TrapHole(Clone)");
    }
}
