// Stand-in for 2D Toolkit's sprite classes (tk2dSprite, tk2dAnimatedSprite, tk2dTextMesh, tk2dButton),
// written from the game's calls. Not 2D Toolkit: the art is blank, a sprite is a name in its collection
// and a clip is a name, a frame count and a frame rate; nothing is drawn.
using System;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    /// <summary>The collection's sprite names; a sprite's id is its index.</summary>
    public string[] spriteNames = new string[0];
    public int spriteId;
    public Vector3 scale = Vector3.one;

    /// <summary>The id of the named sprite, or -1 when the collection has none of that name.</summary>
    public int GetSpriteIdByName(string name)
    {
        return Array.IndexOf(spriteNames, name);
    }
}

public class tk2dSpriteAnimationClip
{
    public string name;
    public int frames;
    public float fps;
    /// <summary>A once-clip stops at its last frame and calls the completion delegate; others loop.</summary>
    public bool once;

    public tk2dSpriteAnimationClip(string name, int frames, float fps, bool once)
    {
        this.name = name;
        this.frames = frames;
        this.fps = fps;
        this.once = once;
    }
}

public class tk2dAnimatedSprite : tk2dSprite
{
    public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

    /// <summary>The animation library; a clip's id is its index.</summary>
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
    public int clipId;
    public bool playAutomatically;
    public AnimationCompleteDelegate animationCompleteDelegate;

    private tk2dSpriteAnimationClip current;
    private float clipTime;
    private bool paused;

    public tk2dSpriteAnimationClip CurrentClip { get { return current; } }
    public bool Playing { get { return current != null && !paused; } }

    public int GetClipIdByName(string name)
    {
        for (int i = 0; i < clips.Length; i++)
            if (clips[i].name == name)
                return i;
        return -1;
    }

    /// <summary>Plays the clip clipId from its first frame.</summary>
    public void Play()
    {
        current = clipId >= 0 && clipId < clips.Length ? clips[clipId] : null;
        clipTime = 0;
        paused = false;
    }

    public void Stop() { current = null; }
    public void Pause() { paused = true; }
    public void Resume() { paused = false; }

    /// <summary>Starts the clip when it plays automatically and nothing is playing yet.</summary>
    public void Start()
    {
        if (playAutomatically && current == null)
            Play();
    }

    void Update()
    {
        if (!Playing)
            return;
        clipTime += Time.deltaTime;
        if (current.once && clipTime * current.fps >= current.frames) {
            current = null;
            if (animationCompleteDelegate != null)
                animationCompleteDelegate(this, clipId);
        }
    }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";

    /// <summary>Builds the mesh from the text: nothing to build here.</summary>
    public void Commit()
    {
    }
}

public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandlerDelegate(tk2dButton source);

    public event ButtonHandlerDelegate ButtonDownEvent;
    public event ButtonHandlerDelegate ButtonUpEvent;

    public GameObject targetObject;
    public string messageName = "";

    /// <summary>A press and release, as a touch on the button gives: the up also sends the message.</summary>
    public void Tap()
    {
        if (ButtonDownEvent != null)
            ButtonDownEvent(this);
        if (ButtonUpEvent != null)
            ButtonUpEvent(this);
        if (targetObject != null && messageName != "")
            targetObject.SendMessage(messageName);
    }
}
