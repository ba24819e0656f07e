// The stage "Stage1" as the scene would hold it: the objects, their components and wired fields, built
// with the game's own classes. Art is blank: a sprite is a name, a clip a name, a frame count and fps.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the whole scene in one call to Build; the static fields hand the characters and the
/// joystick to Script, which prints their state and moves the joystick knob.
/// </summary>
public static class Stage1
{
    /// <summary>With --auto the player also carries PlayerAI, the autopilot.</summary>
    public static bool Auto;

    /// <summary>
    /// Set by Build; Script's status line prints each by name, position and clip, and shows gone
    /// for a null one.
    /// </summary>
    public static GameObject Player, Maki, Nana, Mitsuyo, Joystick;

    /// <summary>
    /// Direction suffixes in clip order; EIGHT serves the run, walk and stop clips, SIX the damage,
    /// jump and charge clips, which lack straight up and down.
    /// </summary>
    static readonly string[] EIGHT = { "UP", "RIGHT_UP", "RIGHT", "RIGHT_DOWN", "DOWN", "LEFT_DOWN", "LEFT", "LEFT_UP" };
    static readonly string[] SIX = { "RIGHT_UP", "RIGHT", "RIGHT_DOWN", "LEFT_DOWN", "LEFT", "LEFT_UP" };

    public static void Build()
    {
        // Prefabs are kept under an inactive holder, so that only their copies run.
        GameObject prefabs = Obj("Prefabs", null, 0, 0, 0);
        prefabs.SetActiveRecursively(false);

        GameObject circle = Obj("TargetCircle", prefabs, 0, 0, 0);
        Sprite(circle, new[] { "TargetCircle" }, 0);
        circle.AddComponent<CircleAction>();

        // Four frame names, TrapProgress/0x0 to TrapProgress/0x3, shared by the prefab and its Pgs
        // child.
        string[] progressNames = Names("TrapProgress/0x", 4);
        GameObject progress = Obj("TrapProgress", prefabs, 0, 0, 0);
        Sprite(progress, progressNames, 0);
        progress.AddComponent<TrapPgsAction>();
        // Pgs starts on TrapProgress/0x2 with its renderer off, so Script's screen command skips
        // it until the renderer is enabled.
        Sprite(Obj("Pgs", progress, 0, 0, 0), progressNames, 2).renderer.enabled = false;

        GameObject pointPrefab = Obj("TargetPoint", prefabs, 0, 0, 0);
        pointPrefab.AddComponent<Navigator>();
        Box(pointPrefab, 0.1f, true);

        GameObject recovery = Obj("RecoveryEffect", prefabs, 0, 0, 0);
        // Recovery and Sweat loop 4 frames at 8 fps and start by themselves; TrapAnim is a
        // once-clip of 10 frames at 10 fps, so it ends and fires its completion delegate after one
        // game second.
        Anim(recovery, new[] { Clip("Recovery", 4, 8, false) }).playAutomatically = true;
        GameObject sweat = Obj("Sweat", prefabs, 0, 0, 0);
        Anim(sweat, new[] { Clip("Sweat", 4, 7, false) }).playAutomatically = true;
        GameObject trapAnim = Obj("TrapAnim", prefabs, 0, 0, 0);
        Anim(trapAnim, new[] { Clip("TrapAnim", 10, 10, true) });

        GameObject hole = Trap("TrapHole", prefabs, trapAnim);
        GameObject snare = Trap("TrapSnea", prefabs, null);
        GameObject failure = Obj("Failure", prefabs, 0, 0, 0);
        Sprite(failure, new[] { "Failure" }, 0);

        GameObject contOrExit = Obj("ContOrExit", prefabs, 0, 0, 0);
        foreach (string button in new[] { "Cont", "Exit" }) {
            // Cont sits left of the holder and Exit right; Script's tap looks only at active
            // objects, so these buttons inside the inactive holder cannot be tapped themselves.
            GameObject b = Obj(button, contOrExit, button == "Cont" ? -0.2f : 0.2f, 0, 0);
            Sprite(b, new[] { button }, 0);
            b.AddComponent<tk2dButton>();
        }

        GameObject getAnim = Obj("GetAnim", prefabs, 0, 0, 0);
        // Each get animation is a once-clip of 15 frames at 10 fps, 1.5 game seconds.
        Anim(getAnim, new[] { Clip("MAKI", 15, 10, true), Clip("NANA", 15, 10, true) });

        // One clip array serves both target prefabs and both live targets: 22 run, walk and damage
        // clips, then WAIT, FALL, TRAP and FIND at ids 22 to 25.
        tk2dSpriteAnimationClip[] targetClips = Motions("WAIT", "FALL", "TRAP", "FIND");
        GameObject makiCopy = Target("MakiCopy", prefabs, 0, 0, targetClips);
        GameObject nanaCopy = Target("NanaCopy", prefabs, 0, 0, targetClips);

        // The field: a 3 by 3 grid of linked waypoints, the water point on the top right one.
        GameObject field = Obj("Field", null, 0, 0, 0);
        GameObject points = Obj("TargetPoints", field, 0, 0, 0);
        Navigator[] nav = new Navigator[9];
        for (int i = 0; i < 9; i++) {
            // Column i % 3 and row i / 3, 1.2 apart from 0.6: i = 5 gives TargetPoint6 at (3.0,
            // 1.8).
            GameObject p = Obj("TargetPoint" + (i + 1), points, 0.6f + 1.2f * (i % 3), 0.6f + 1.2f * (i / 3), 0);
            nav[i] = p.AddComponent<Navigator>();
            Box(p, 0.1f, true);
        }
        for (int i = 0; i < 9; i++) {
            // Links 1 to 4 point up, right, down and left, null past an edge: the centre i = 4
            // links to 7, 5, 1 and 3, while the top-right i = 8 links only down to 5 and left to
            // 7.
            nav[i].targetPoint1 = i / 3 < 2 ? nav[i + 3].gameObject : null;
            nav[i].targetPoint2 = i % 3 < 2 ? nav[i + 1].gameObject : null;
            nav[i].targetPoint3 = i / 3 > 0 ? nav[i - 3].gameObject : null;
            nav[i].targetPoint4 = i % 3 > 0 ? nav[i - 1].gameObject : null;
        }
        GameObject water = Obj("WaterPoint", field, 3.0f, 3.0f, 0);
        Sprite(water, new[] { "WaterPoint" }, 0);
        Box(water, 0.3f, true);

        // Items lie turned 90 degrees about x: the trap that ItemAction.Use makes takes that turn, so
        // its collider (0.01, 1, 0.01) stands along the depth, a point on the ground.
        GameObject shovel = Item("Shovel", field, 1.2f, 0.6f, hole, failure);
        // The rope makes the snare, as the shovel makes the hole; both share the Failure prefab.
        GameObject rope = Item("Rope", field, 2.4f, 1.2f, snare, failure);

        // Motions splits each comma list, so the player has 45 clips: 22 shared, JUMP at 22 to 27,
        // FALL 28, TRAP 29, WIN 30, STOP at 31 to 38 and CHARGE at 39 to 44; false makes its box
        // not a trigger, unlike the other characters' boxes.
        Player = Character("Player", field, 0.6f, 0.2f, Motions("JUMP_" + string.Join(",JUMP_", SIX), "FALL", "TRAP", "WIN",
            "STOP_" + string.Join(",STOP_", EIGHT), "CHARGE_" + string.Join(",CHARGE_", SIX)), false);
        PlayerMotion motion = Player.AddComponent<PlayerMotion>();
        motion.trapProgress = progress;
        motion.targetCircle = circle;

        Maki = Target("Maki", field, 1.8f, 2.4f, targetClips);
        Nana = Target("Nana", field, 2.4f, 3.0f, targetClips);
        // Mitsuyo's own clips WAIT, FALL, SEARCH and LASER take ids 22 to 25.
        Mitsuyo = Character("Mitsuyo", field, 0.6f, 2.4f, Motions("WAIT", "FALL", "SEARCH", "LASER"), true);
        MitsuyoAI mitsuyoAI = Mitsuyo.AddComponent<MitsuyoAI>();
        mitsuyoAI.player = Player;
        mitsuyoAI.targetPointPrefab = pointPrefab;
        mitsuyoAI.targetPointList = points;

        foreach (GameObject target in new[] { Maki, Nana }) {
            // Target already added TargetAI, so this fetches it; Maki gets no 1 and the rope, Nana
            // no 2 and the shovel.
            TargetAI ai = target.GetComponent<TargetAI>();
            ai.no = target == Nana ? 2 : 1;
            ai.item = target == Nana ? shovel : rope;
            ai.targetPointList = points;
            ai.waterPoint = water;
            ai.recoveryEffect = recovery;
            ai.sweatPrefab = sweat;
            ai.player = Player;
            ai.mitsuyo = Mitsuyo;
        }
        if (Auto) {
            // Only with --auto; the autopilot sits on the same Player as PlayerMotion.
            PlayerAI autopilot = Player.AddComponent<PlayerAI>();
            autopilot.target1 = Maki;
            autopilot.target2 = Nana;
            autopilot.targetPointList = points;
        }

        Sprite(Obj("Bird", field, 8.0f, 5.5f, 0), new[] { "Bird" }, 0).gameObject.AddComponent<BirdMotion>();
        Sprite(Obj("Tortoise", field, 3.6f, 0.2f, 0), new[] { "Tortoise" }, 0).gameObject.AddComponent<TortoiseMotion>();

        // The HUD, away from the field so that nothing on it touches the characters.
        GameObject hud = Obj("HUD", null, 0, 0, -5);
        hud.AddComponent<LayoutControl>();
        hud.AddComponent<MenuEvent>();

        foreach (string type in new[] { "A", "B" }) {
            // Button A sits at (0.55, -0.35), B at (0.7, -0.2); in Start, ButtonEvent looks up a
            // ButtonEventListener on Player and logs an error if there is none.
            GameObject b = Obj("Button" + type, hud, type == "A" ? 0.55f : 0.7f, type == "A" ? -0.35f : -0.2f, 0);
            Sprite(b, new[] { "Button" + type }, 0);
            b.AddComponent<tk2dButton>();
            ButtonEvent e = b.AddComponent<ButtonEvent>();
            e.target = Player;
            e.type = type;
        }

        GameObject rader = Obj("CharaRader", hud, 0.55f, 0.3f, 0);
        Sprite(rader, new[] { "Rader" }, 0);
        CharaRader r = rader.AddComponent<CharaRader>();
        r.player = Player;
        r.target1 = Maki;
        r.target2 = Nana;
        r.mitsuyo = Mitsuyo;
        foreach (string marker in new[] { "Target1", "Target2", "Mitsuyo" })
            Sprite(Obj(marker, rader, 0, 0, -0.1f), new[] { "Rader" + marker }, 0);

        GameObject footer = Obj("DispFooter", hud, 0, -0.5f, 0);
        Sprite(footer, new[] { "FooterBar" }, 0);
        footer.AddComponent<DisplayFooter>().targetGetAnims = getAnim;
        string[] nameSprites = Names("TargetName/0x", 6);
        string[] iconSprites = Names("TargetIcon/0x", 12);
        // Ten digit sprites, so sprite id 7 is TimerNum/0x7.
        string[] digits = Names("TimerNum/0x", 10);
        Sprite(Obj("TargetName1", footer, -0.45f, 0, 0), nameSprites, 0);
        Sprite(Obj("TargetName2", footer, 0.45f, 0, 0), nameSprites, 0);
        Sprite(Obj("TimerIcon1", footer, -0.3f, 0, 0), iconSprites, 0);
        Sprite(Obj("TimerIcon2", footer, 0.3f, 0, 0), iconSprites, 0);
        // TimerNum1 to TimerNum3 sit at x -0.03, 0.02 and 0.07.
        for (int i = 1; i <= 3; i++)
            Sprite(Obj("TimerNum" + i, footer, -0.08f + 0.05f * i, 0, 0), digits, 0);

        GameObject header = Obj("DispHeader", hud, 0, 0.5f, 0);
        Sprite(header, new[] { "HeaderBar" }, 0);
        header.AddComponent<DisplayHeader>().stage = 1;
        Sprite(Obj("StageNum", header, 0, 0, 0), Names("StageNum/0x", 3), 0);

        GameObject status = Obj("PlayerStatus", hud, -0.55f, 0.35f, 0);
        Sprite(status, new[] { "StatusFrame" }, 0);
        status.AddComponent<PlayerStatus>();
        Sprite(Obj("ItemIcon", status, 0, 0, 0), new[] { "Shovel", "Rope" }, 0);
        // Life1 to Life3 step 0.05 to the right from 0.05, each with its own three PlayerLife
        // sprites.
        for (int i = 1; i <= 3; i++)
            Sprite(Obj("Life" + i, status, 0.05f * i, -0.08f, 0), Names("PlayerLife/0x", 3), 0);

        GameObject inform = Obj("TimeInform", hud, -0.55f, 0.1f, 0);
        Sprite(inform, new[] { "TimeInform" }, 0);
        // A 1-second TimeCount sound, which TimeInform loops once rest time drops below 11.
        Audio(inform, "Se/TimeCount", 1);
        inform.AddComponent<TimeInform>();
        // TimeInform finds this child by name; its 11 sprites, TimeCount/0x0 to TimeCount/0x10,
        // cover counts 10 down to 0.
        Sprite(Obj("TimeCount", inform, 0, 0, 0), Names("TimeCount/0x", 11), 0);

        GameObject rest = Obj("TimeRest", hud, 0, 0.2f, 0);
        rest.AddComponent<TimeRest>();
        Anim(Obj("Background", rest, 0, 0, 0), new[] { Clip("RestBack", 4, 8, false) });
        // Three once-clips of 20 frames at 10 fps, 2 game seconds each, at ids 0 to 2.
        Anim(Obj("Message", rest, 0, 0, -0.1f), new[] { Clip("Rest30", 20, 10, true), Clip("Rest60", 20, 10, true), Clip("Rest120", 20, 10, true) });

        GameObject fps = Obj("FpsCounter", hud, -0.6f, -0.5f, 0);
        Text(fps, "FPS");
        fps.AddComponent<FpsCounter>();
        GameObject fpsResult = Obj("FpsResult", hud, 0, -0.2f, 0);
        Text(fpsResult, "AVERAGE FPS = @@@").renderer.enabled = false;

        GameObject cutIn = Obj("CutIn", hud, 0, 0, -0.1f);
        // Clip ids 0 to 3: Go and TimeUp last 1 game second, Congratu and Failed 2.
        Anim(cutIn, new[] { Clip("Go", 10, 10, true), Clip("TimeUp", 10, 10, true), Clip("Congratu", 20, 10, true), Clip("Failed", 20, 10, true) });
        DisplayCutIn d = cutIn.AddComponent<DisplayCutIn>();
        d.contOrExit = contOrExit;
        d.fpsCounter = fps;
        d.fpsResult = fpsResult;

        GameObject loopes = Obj("LoopeLayer", hud, 0, 0, 0);
        Audio(loopes, "Se/Loope", 0.5f);
        LoopeLayer l = loopes.AddComponent<LoopeLayer>();
        l.player = Player;
        l.target1 = Maki;
        l.target2 = Nana;
        l.prefab1 = makiCopy;
        l.prefab2 = nanaCopy;
        l.recoveryEffect = recovery;
        // Twelve sprites, LoopeBody at ids 0 to 5 and LoopeEdge at 6 to 11; each Sprite call gets
        // its own array from ToArray.
        List<string> loopeNames = new List<string>(Names("LoopeBody/0x", 6));
        loopeNames.AddRange(Names("LoopeEdge/0x", 6));
        foreach (string name in new[] { "Loope1", "Loope2" }) {
            GameObject loope = Obj(name, loopes, 0, 0, 0);
            Sprite(loope, loopeNames.ToArray(), 0);
            // Edge starts on id 6, LoopeEdge/0x0, while the body shows id 0.
            Sprite(Obj("Edge", loope, 0, 0, 0), loopeNames.ToArray(), 6);
        }

        Joystick = Obj("Joystick", hud, 0, 0, 0);
        // Script's drag command shifts this inset by DX and DY for S seconds, then puts it back.
        Joystick.AddComponent<GUITexture>().pixelInset = new Rect(10, 10, 100, 100);
        Joystick.AddComponent<JoystickEvent>().target = Player;
    }

    static GameObject Obj(string name, GameObject parent, float x, float y, float z)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        // Position is set after parenting, so it is local to the parent; a null parent leaves the
        // object at the root.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Adds a Renderer as well, since Script's screen command lists only objects with an enabled
    /// renderer.
    /// </summary>
    static tk2dSprite Sprite(GameObject go, string[] names, int id)
    {
        tk2dSprite sprite = go.AddComponent<tk2dSprite>();
        sprite.spriteNames = names;
        sprite.spriteId = id;
        go.AddComponent<Renderer>();
        return sprite;
    }

    static tk2dAnimatedSprite Anim(GameObject go, tk2dSpriteAnimationClip[] clips)
    {
        tk2dAnimatedSprite anim = go.AddComponent<tk2dAnimatedSprite>();
        anim.clips = clips;
        go.AddComponent<Renderer>();
        return anim;
    }

    static tk2dTextMesh Text(GameObject go, string text)
    {
        tk2dTextMesh mesh = go.AddComponent<tk2dTextMesh>();
        mesh.text = text;
        go.AddComponent<Renderer>();
        return mesh;
    }

    /// <summary>
    /// With once true the clip stops after frames / fps game seconds and calls the completion
    /// delegate; otherwise it loops.
    /// </summary>
    static tk2dSpriteAnimationClip Clip(string name, int frames, float fps, bool once)
    {
        return new tk2dSpriteAnimationClip(name, frames, fps, once);
    }

    static BoxCollider Box(GameObject go, float size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        // Depth is always 1 whatever the size; Item widens its own box to (0.2, 1, 0.2)
        // afterwards.
        box.size = new Vector3(size, size, 1);
        box.isTrigger = trigger;
        return box;
    }

    static void Audio(GameObject go, string clip, float length)
    {
        // A null name leaves the source with no clip, as characters get.
        go.AddComponent<AudioSource>().clip = clip == null ? null : new AudioClip(clip, length);
    }

    static string[] Names(string prefix, int count)
    {
        string[] names = new string[count];
        // Names("TimerNum/0x", 10) gives TimerNum/0x0 up to TimerNum/0x9, the index appended in
        // decimal.
        for (int i = 0; i < count; i++)
            names[i] = prefix + i;
        return names;
    }

    /// <summary>The clips of a character, in motion code order: run, walk and damage, then its own.</summary>
    static tk2dSpriteAnimationClip[] Motions(params string[] own)
    {
        List<string> names = new List<string>();
        foreach (string dir in EIGHT)
            names.Add("RUN_" + dir);
        foreach (string dir in EIGHT)
            names.Add("WALK_" + dir);
        foreach (string dir in SIX)
            names.Add("DAMAGE_" + dir);
        // Each argument may be a comma list, so one argument can add several clips in order.
        foreach (string list in own)
            names.AddRange(list.Split(','));
        List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
        // Only FIND is a once-clip, 8 frames at 8 fps, one game second; every other clip loops 4
        // frames at 8 fps.
        foreach (string name in names)
            clips.Add(name == "FIND" ? Clip(name, 8, 8, true) : Clip(name, 4, 8, false));
        return clips.ToArray();
    }

    static GameObject Character(string name, GameObject parent, float x, float y, tk2dSpriteAnimationClip[] clips, bool trigger)
    {
        GameObject go = Obj(name, parent, x, y, 0);
        tk2dAnimatedSprite anim = Anim(go, clips);
        // Starts every character on BaseMotion.WALK_DOWN, so those codes must index the clip
        // layout Motions builds.
        anim.clipId = BaseMotion.WALK_DOWN;
        anim.playAutomatically = true;
        go.AddComponent<Rigidbody>();
        // A 0.2 box beside the Rigidbody; whether it is a trigger comes from the caller.
        Box(go, 0.2f, trigger);
        Audio(go, null, 0);
        return go;
    }

    static GameObject Target(string name, GameObject parent, float x, float y, tk2dSpriteAnimationClip[] clips)
    {
        GameObject go = Character(name, parent, x, y, clips, true);
        // A Life child above the character, on the first of seven TargetLife sprites.
        Sprite(Obj("Life", go, 0, 0.35f, 0), Names("TargetLife/0x", 7), 0);
        // charaName is the object's name, so the copies get MakiCopy and NanaCopy.
        go.AddComponent<TargetAI>().charaName = name;
        return go;
    }

    static GameObject Trap(string name, GameObject parent, GameObject anim)
    {
        GameObject go = Obj(name, parent, 0, 0, 0);
        Sprite(go, new[] { name }, 0);
        Box(go, 0.1f, true);
        // The sound is named after the trap, Se/TrapHole or Se/TrapSnea.
        Audio(go, "Se/" + name, 0.5f);
        go.AddComponent<TrapAction>().trapAnim = anim;
        return go;
    }

    static GameObject Item(string name, GameObject parent, float x, float y, GameObject trap, GameObject failure)
    {
        GameObject go = Obj(name, parent, x, y, 0);
        go.transform.localRotation = Quaternion.Euler(90, 0, 0);
        Sprite(go, new[] { name }, 0);
        Box(go, 0.2f, true).size = new Vector3(0.2f, 1, 0.2f);
        Audio(go, "Se/ItemGet", 0.5f);
        ItemAction item = go.AddComponent<ItemAction>();
        item.trap = trap;
        item.failure1 = failure;
        return go;
    }
}
