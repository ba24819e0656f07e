// The start: does the host's part, what the Unity player and the scene would do, and no more. It builds
// Stage1, runs frames at 30 a game second and feeds keys, joystick drags and taps from an input script;
// "device URL" calls the device functions once; "editor TILES.csv WALLS.csv" runs the editor builders.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "device")
            return Device(args[1]);
        if (args.Length > 0 && args[0] == "editor")
            return Editor.Run(args[1], args[2]);
        int first = 0;
        if (args.Length > 0 && args[0] == "--auto") {
            Stage1.Auto = true;
            first = 1;
        }
        TextReader input = args.Length > first ? new StreamReader(args[first]) : Console.In;
        Engine.Register("Stage1", Stage1.Build);
        Engine.Load("Stage1");
        Script.Run(input);
        return 0;
    }

    /// <summary>Makes an AndroidManager and calls each of its methods once, printing what each returns.</summary>
    static int Device(string url)
    {
        DeviceInterface device = new AndroidManager();
        Engine.Print("GetVersion = " + device.GetVersion());
        Engine.Print("GetDeviceId = " + device.GetDeviceId());
        Engine.Print("GetMacAddress = " + device.GetMacAddress());
        Engine.Print("GetSdPath = " + device.GetSdPath());
        Engine.Print("HasReqSize(1) = " + device.HasReqSize(1));
        Engine.Print("HasReqSize(100000000) = " + device.HasReqSize(100000000));
        Engine.Print("CanConnectNW = " + device.CanConnectNW());
        device.StartWebBrowser(url);
        device.StartUninstaler();
        device.Log("device check");
        device.GC();
        Engine.Print("GetModel = " + device.GetModel());
        return 0;
    }
}

/// <summary>
/// The input script, a command a line, '#' starting a comment: wait S, hold S KEY..., drag S DX DY,
/// tap NAME, screen. It ends at its end or when the game quits.
/// </summary>
public static class Script
{
    public static void Run(TextReader input)
    {
        string line;
        while (!Engine.quit && (line = input.ReadLine()) != null) {
            int comment = line.IndexOf('#');
            string[] w = (comment >= 0 ? line.Substring(0, comment) : line)
                .Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
                continue;
            if (w[0] == "wait") {
                Frames(float.Parse(w[1]));
            } else if (w[0] == "hold") {
                for (int i = 2; i < w.Length; i++)
                    Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[i]), true);
                Frames(float.Parse(w[1]));
                for (int i = 2; i < w.Length; i++)
                    Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[i]), false);
            } else if (w[0] == "drag") {
                GUITexture knob = Stage1.Joystick.guiTexture;
                Rect rest = knob.pixelInset;
                knob.pixelInset = new Rect(rest.x + float.Parse(w[2]), rest.y + float.Parse(w[3]), rest.width, rest.height);
                Frames(float.Parse(w[1]));
                knob.pixelInset = rest;
            } else if (w[0] == "tap") {
                Tap(w[1]);
            } else if (w[0] == "screen") {
                PrintScreen();
            } else {
                Engine.Print("unknown command: " + line);
            }
        }
    }

    /// <summary>Runs the frames of S game seconds, with a status line each game second.</summary>
    public static void Frames(float seconds)
    {
        int frames = (int)Math.Round(seconds / Engine.FRAME_TIME);
        for (int i = 0; i < frames && !Engine.quit; i++) {
            Engine.Frame();
            if (Time.frameCount % 30 == 0)
                Engine.Print(Status());
        }
    }

    public static string Status()
    {
        return "rest " + Params.restTime.ToString("0.0")
            + " | " + Chara(Stage1.Player) + " life " + Params.life + " item " + (Params.item != null ? Params.item.name : "-")
            + " | " + Chara(Stage1.Maki) + (Params.catchUp1 ? " caught" : "")
            + " | " + Chara(Stage1.Nana) + (Params.catchUp2 ? " caught" : "")
            + " | " + Chara(Stage1.Mitsuyo);
    }

    static string Chara(GameObject go)
    {
        if (go == null)
            return "gone";
        return go.name + " " + go.transform.localPosition + " " + Shows(go);
    }

    static void Tap(string name)
    {
        foreach (GameObject go in Engine.Objects) {
            if (go.name == name && go.activeInHierarchy && go.GetComponent<tk2dButton>() != null) {
                Engine.Print("tap " + name);
                go.GetComponent<tk2dButton>().Tap();
                return;
            }
        }
        Engine.Print("tap " + name + ": no such button");
    }

    /// <summary>Every active object with an enabled renderer: path, local position (and scale), and what it shows.</summary>
    static void PrintScreen()
    {
        foreach (GameObject go in Engine.Objects) {
            if (!go.activeInHierarchy || go.renderer == null || !go.renderer.enabled)
                continue;
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
                path = t.name + "/" + path;
            Vector3 scale = go.transform.localScale;
            Engine.Print("screen " + path + " " + go.transform.localPosition
                + (scale.x != 1 || scale.y != 1 || scale.z != 1 ? " scale " + scale : "") + " " + Shows(go));
        }
    }

    static string Shows(GameObject go)
    {
        tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
        tk2dAnimatedSprite anim = go.GetComponent<tk2dAnimatedSprite>();
        tk2dSprite sprite = go.GetComponent<tk2dSprite>();
        if (text != null)
            return "text \"" + text.text + "\"";
        if (anim != null)
            return "clip " + (anim.clipId >= 0 && anim.clipId < anim.clips.Length ? anim.clips[anim.clipId].name : "-");
        if (sprite != null)
            return "sprite " + (sprite.spriteId >= 0 && sprite.spriteId < sprite.spriteNames.Length ? sprite.spriteNames[sprite.spriteId] : "-");
        return "";
    }
}
