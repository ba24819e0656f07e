/*
 * Runs the stage's cut-in sequence on a tk2d animated sprite: a short intro, then the "Go" clip,
 * which sets Params.whistle to start the round, then a "TimeUp" clip once Params.timeUp is seen,
 * followed by either "Congratu" or the result screen directly. Each step is chained through
 * animationCompleteDelegate, so each handler clears or replaces the delegate before the next clip
 * plays. The result screen writes the average of FpsCounter's samples into a text mesh. After four
 * seconds it either quits the application or spawns a continue/exit prompt whose buttons call back
 * into this object. When Config.GUI_VISIBLE is off, the sequence is skipped and the round starts
 * at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DisplayCutIn : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake only when the GUI is visible; Start and every clip step depend on it.
    /// </summary>
    tk2dAnimatedSprite anim;
    /// <summary>
    /// Prefab spawned by DispCont; its children named "Cont" and "Exit" must each carry a
    /// tk2dButton component.
    /// </summary>
    public GameObject contOrExit;
    /// <summary>
    /// Must carry an FpsCounter component, whose samples are averaged in ChangeScene.
    /// </summary>
    public GameObject fpsCounter;
    /// <summary>
    /// Must carry a tk2dTextMesh whose text contains the "@@@" placeholder that ChangeScene
    /// replaces.
    /// </summary>
    public GameObject fpsResult;

    void Awake()
    {
        if (Config.GUI_VISIBLE)
        {
            anim = (tk2dAnimatedSprite)this.gameObject.GetComponent("tk2dAnimatedSprite");
        }
        else
        {
            // Without the cut-in, whistle is raised here so the footer timer and LoopeLayer still
            // start.
            Params.whistle = true;
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        // Plays the sprite's current clip as the intro; no completion delegate is attached yet, so
        // its end triggers nothing.
        anim.Play();
        StartCoroutine(DispGo());
    }

    private IEnumerator SimulateCatchUps()
    {
        if ("Stage1".Equals(Application.loadedLevelName))
        {
            yield return new WaitForSeconds(2);
            Params.catchUp2 = true;
            Params.catchUpTime2 = Config.TIME_LIMIT - Params.restTime;
        }
        else if ("Stage2".Equals(Application.loadedLevelName))
        {
            yield return new WaitForSeconds(9);
            Params.catchUp1 = true;
            Params.catchUpTime1 = Config.TIME_LIMIT - Params.restTime;
        }
        else if ("Stage3".Equals(Application.loadedLevelName))
        {
            yield return new WaitForSeconds(13);
            Params.catchUp1 = true;
            Params.catchUpTime1 = Config.TIME_LIMIT - Params.restTime;
            yield return new WaitForSeconds(2);
            Params.catchUp2 = true;
            Params.catchUpTime2 = Config.TIME_LIMIT - Params.restTime;
        }
    }

    void Update()
    {
        // The renderer is disabled only after the Go clip has finished. DispTimeUp turns it back
        // on, and ChangeScene disables the animation, so this fires once rather than again after
        // the result.
        if (!this.gameObject.renderer.enabled && Params.timeUp && anim.enabled)
        {
            DispTimeUp();
        }
    }

    private IEnumerator DispGo()
    {
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(1.5f);
        // After the 1.5-second wait the children are hidden while the parent sprite stays visible
        // for the Go clip; SetVisibleAll shows them again later.
        for (int i = 0; i < this.gameObject.transform.GetChildCount(); i++)
        {
            Transform child = this.gameObject.transform.GetChild(i);
            child.gameObject.renderer.enabled = false;
        }
        // The delegate is attached before Play so that the end of Go hides the sprite, which is
        // the state Update waits for before showing TimeUp.
        anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(DispCutInCompletion);
        anim.clipId = anim.GetClipIdByName("Go");
        anim.Play();
        // Raising whistle together with Go starts the countdown in DisplayFooter.
        Params.whistle = true;
    }

    private void DispCongratu()
    {
        // Shows the sprite and its children again, and ends in ChangeScene like the no-catch-up
        // time-up path.
        SetVisibleAll(true);
        anim.clipId = anim.GetClipIdByName("Congratu");
        anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ChangeScene);
        anim.Play();
    }

    private void DispFailed()
    {
        SetVisibleAll(true);
        anim.clipId = anim.GetClipIdByName("Failed");
        anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ChangeScene);
        anim.Play();
    }

    private void DispTimeUp()
    {
        SetVisibleAll(true);
        anim.clipId = anim.GetClipIdByName("TimeUp");
        // With at least one catch-up, TimeUp is followed by a two-second pause and then Congratu;
        // with none, the result screen follows TimeUp directly.
        if (Params.catchUp1 || Params.catchUp2)
        {
            anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(DispTimeUpCompletion);
        }
        else
        {
            anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ChangeScene);
        }
        anim.Play();
    }

    private void SetVisibleAll(bool visible)
    {
        this.gameObject.renderer.enabled = visible;
        for (int i = 0; i < this.gameObject.transform.GetChildCount(); i++)
        {
            Transform child = this.gameObject.transform.GetChild(i);
            child.gameObject.renderer.enabled = visible;
        }
    }

    private void DispCutInCompletion(tk2dAnimatedSprite anim, int clipId)
    {
        anim.animationCompleteDelegate = null;
        SetVisibleAll(false);
    }

    private void DispTimeUpCompletion(tk2dAnimatedSprite anim, int clipId)
    {
        anim.animationCompleteDelegate = null;
        // The two-second pause runs as a coroutine because a completion callback cannot wait.
        StartCoroutine(DispTimeUpCompletion2());
    }

    private IEnumerator DispTimeUpCompletion2()
    {
        yield return new WaitForSeconds(2);
        DispCongratu();
    }

    private void ChangeScene(tk2dAnimatedSprite anim, int clipId)
    {
        anim.animationCompleteDelegate = null;
        anim.Stop();
        
        // Disabling the animation is what keeps Update from calling DispTimeUp again, since its
        // check requires anim.enabled.
        anim.enabled = false;
        anim.renderer.enabled = false;
        
        FpsCounter fps = (FpsCounter) fpsCounter.GetComponent("FpsCounter");
        // Mean of the recorded frame-rate samples; with an empty list the sum stays 0 and "0.00"
        // is shown. Example: samples 58, 60 and 62 give 180 / 3 = 60, written as "60.00" in place
        // of "@@@".
        float sum = 0;
        ArrayList fpsList = fps.getFpsList();
        if (fpsList.Count > 0)
        {
            foreach (float now in fpsList)
            {
                sum += now;
            }
            sum /= fpsList.Count;
        }

        tk2dTextMesh tk2dTM = (tk2dTextMesh)fpsResult.GetComponent("tk2dTextMesh");
        tk2dTM.text = tk2dTM.text.Replace("@@@", sum.ToString("0.00"));
        tk2dTM.Commit();
        fpsResult.renderer.enabled = true;

        StartCoroutine(DispCont());
    }

    private IEnumerator DispCont()
    {
        yield return new WaitForSeconds(4);
        // A round with any catch-up and no failure quits four seconds after the result appears;
        // otherwise the player is offered continue or exit.
        if ((Params.catchUp1 || Params.catchUp2) && Params.failed == false)
        {
            ExitEvent();
            yield break;
        }
        else
        {
            GameObject obj = (GameObject)Instantiate(contOrExit);
            obj.name = "ContOrExit";
            // The prompt is parented to this object's parent, not to this object, at a fixed local
            // offset with unit scale.
            obj.transform.parent = this.gameObject.transform.parent;
            obj.transform.localPosition = new Vector3(0.0f, -0.1f, 0.5f);
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                GameObject child = obj.transform.GetChild(i).gameObject;
                if ("Cont".Equals(child.name))
                {
                    tk2dButton btn = (tk2dButton)child.GetComponent("tk2dButton");
                    btn.targetObject = this.gameObject;
                    btn.messageName = "ContEvent";
                }
                else if ("Exit".Equals(child.name))
                {
                    tk2dButton btn = (tk2dButton)child.GetComponent("tk2dButton");
                    btn.targetObject = this.gameObject;
                    btn.messageName = "ExitEvent";
                }
            }
            yield break;
        }
    }

    public void ContEvent()
    {
        Resources.UnloadUnusedAssets();
        // Reloads the current scene to replay the same stage.
        Application.LoadLevel(Application.loadedLevelName);
    }

    public void ExitEvent()
    {
        // Also called directly by DispCont after a successful round.
        Application.Quit();
    }

    private string GetScene(string name)
    {
        if ("YUI".Equals(name))
        {
            return "EV05";
        }
        else if ("NAYUKA".Equals(name))
        {
            return "EV08EV09";
        }
        else if ("NANA".Equals(name))
        {
            return "EV12EV13";
        }
        else if ("LAYRA".Equals(name))
        {
            return "EV06";
        }
        else if ("MAKI".Equals(name))
        {
            return "EV10EV11";
        }
        else if ("ERI".Equals(name))
        {
            return "EV07";
        }
        return null;
    }

    private string GetEnding(string name)
    {
        if ("YUI".Equals(name))
        {
            return "EV02a";
        }
        else if ("NAYUKA".Equals(name))
        {
            return "EV02d";
        }
        else if ("NANA".Equals(name))
        {
            return "EV02f";
        }
        else if ("LAYRA".Equals(name))
        {
            return "EV02b";
        }
        else if ("MAKI".Equals(name))
        {
            return "EV02e";
        }
        else if ("ERI".Equals(name))
        {
            return "EV02c";
        }
        return null;
    }

    private void SaveAll(Hashtable dynamicParams)
    {
        if (dynamicParams != null)
        {
        }
        PlayerPrefs.Save();
    }
}
