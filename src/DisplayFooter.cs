/*
 * Drives the in-game footer: the two target labels and icons, and a three-digit countdown drawn
 * from consecutive digit sprites. Start binds child sprites by their GameObject names. Update then
 * advances the countdown once Params.whistle is set, publishes the remaining time in
 * Params.restTime and raises Params.timeUp when the limit is reached. It also watches
 * Params.catchUp1 and catchUp2, switching the matching icon to its next sprite and playing a
 * one-shot get animation named after that target. Without Config.GUI_VISIBLE the footer destroys
 * itself and none of this runs.
 */
using UnityEngine;

public class DisplayFooter : MonoBehaviour
{
    /// <summary>
    /// Local copies of the Params catch-up flags, so each catch-up is reacted to only once.
    /// </summary>
    bool catchUp1 = false;
    bool catchUp2 = false;
    public GameObject targetGetAnims;
    tk2dSprite targetIcon1;
    tk2dSprite targetIcon2;
    int icon1Id;
    int icon2Id;
    string name1;
    string name2;

    /// <summary>
    /// Seconds counted since the whistle; it grows only while the countdown is running.
    /// </summary>
    float passTime = 0;
    /// <summary>
    /// Sprite id of the digit-0 timer sprite; DispTime adds the digit value to it, so the ten digit
    /// sprites must have consecutive ids.
    /// </summary>
    int zeroId;
    tk2dSprite minute;
    tk2dSprite second1;
    tk2dSprite second2;

    void Start()
    {
        if (Config.GUI_VISIBLE)
        {
            // Unset target names fall back to these defaults for the labels, icons and get animations.
            name1 = (Params.targetName1 == null) ? "MAKI" : Params.targetName1;
            name2 = (Params.targetName2 == null) ? "NANA" : Params.targetName2;

            for (int i = 0; i < this.gameObject.transform.GetChildCount(); i++)
            {
                Transform child = this.gameObject.transform.GetChild(i);
                if ("TargetName1".Equals(child.gameObject.name))
                {
                    tk2dSprite sprite = (tk2dSprite)child.gameObject.GetComponent("tk2dSprite");
                    sprite.spriteId = sprite.GetSpriteIdByName("TargetName/" + GetTargetNameName(name1));
                }
                else if ("TargetName2".Equals(child.gameObject.name))
                {
                    tk2dSprite sprite = (tk2dSprite)child.gameObject.GetComponent("tk2dSprite");
                    sprite.spriteId = sprite.GetSpriteIdByName("TargetName/" + GetTargetNameName(name2));
                }
                else if ("TimerIcon1".Equals(child.gameObject.name))
                {
                    targetIcon1 = (tk2dSprite)child.gameObject.GetComponent("tk2dSprite");
                    icon1Id = targetIcon1.GetSpriteIdByName("TargetIcon/" + GetTargetIconName(name1));
                    targetIcon1.spriteId = icon1Id;
                }
                else if ("TimerIcon2".Equals(child.gameObject.name))
                {
                    targetIcon2 = (tk2dSprite)child.gameObject.GetComponent("tk2dSprite");
                    icon2Id = targetIcon2.GetSpriteIdByName("TargetIcon/" + GetTargetIconName(name2));
                    targetIcon2.spriteId = icon2Id;
                }
                else if ("TimerNum1".Equals(child.gameObject.name))
                {
                    minute = (tk2dSprite)child.gameObject.GetComponent("tk2dSprite");
                }
                else if ("TimerNum2".Equals(child.gameObject.name))
                {
                    second1 = (tk2dSprite)child.gameObject.GetComponent("tk2dSprite");
                }
                else if ("TimerNum3".Equals(child.gameObject.name))
                {
                    second2 = (tk2dSprite)child.gameObject.GetComponent("tk2dSprite");
                    zeroId = second2.GetSpriteIdByName("TimerNum/0x0");
                }
            }

            // With no time limit, all three digits stay on the ninth sprite after zero, and Update
            // never runs the countdown.
            if (Config.TIME_LIMIT_NONE)
            {
                minute.spriteId = zeroId + 9;
                second1.spriteId = zeroId + 9;
                second2.spriteId = zeroId + 9;
            }
            else
            {
                DispTime(Config.TIME_LIMIT);
            }
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void Update()
    {
        // The countdown pauses while whistle is unset and stops after a failure.
        if (!Config.TIME_LIMIT_NONE && Params.whistle && Params.failed == false)
        {
            passTime += Time.deltaTime;
            if (passTime >= Config.TIME_LIMIT)
            {
                // restTime is not written on this path, so it keeps the value from the previous
                // frame.
                Params.timeUp = true;
                DispTime(0);
            }
            else
            {
                // Other components read this value; FpsCounter, for one, takes a sample each time
                // it drops past a whole second.
                Params.restTime = Config.TIME_LIMIT - passTime;

                DispTime(Params.restTime);
            }
        }

        // The else-if handles at most one new catch-up per frame; if both flags rise together, the
        // second is handled on the next frame.
        if (!catchUp1 && Params.catchUp1)
        {
            catchUp1 = true;
            // The caught-state icon is the sprite directly after the normal one.
            targetIcon1.spriteId = icon1Id + 1;
            DispGetAnim(name1);
        }
        else if (!catchUp2 && Params.catchUp2)
        {
            catchUp2 = true;
            targetIcon2.spriteId = icon2Id + 1;
            DispGetAnim(name2);
        }
    }

    private void DispTime(float restTime)
    {
        // The cast applies before the division, so all three values are whole numbers. Example:
        // 125.7 seconds gives x = 125 / 60 = 2, y = (125 − 120) / 10 = 0 and z = 125 − 120 − 0 =
        // 5, shown as 2, 0, 5.
        int x = (int)restTime / 60;
        int y = ((int)restTime - 60 * x) / 10;
        int z = (int)restTime - 60 * x - 10 * y;
        // Minutes above 9 are capped at the digit 9; 600 seconds would otherwise give 10.
        minute.spriteId = zeroId + ((x > 9) ? 9 : x);

        second1.spriteId = zeroId + y;
        second2.spriteId = zeroId + z;
    }

    private void DispGetAnim(string targetName)
    {
        // The instance is parented to the footer and destroyed by TargetGetCompletion when its
        // clip ends.
        GameObject obj = (GameObject) Instantiate(targetGetAnims);
        obj.transform.parent = this.gameObject.transform;
        obj.transform.localPosition = new Vector3(0.0f, 0.37f, 0);

        tk2dAnimatedSprite anim = (tk2dAnimatedSprite) obj.gameObject.GetComponent("tk2dAnimatedSprite");
        anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(TargetGetCompletion);
        // The prefab needs a clip named exactly after the target, such as "MAKI".
        anim.clipId = anim.GetClipIdByName(targetName);
        anim.Play();
    }

    private void TargetGetCompletion(tk2dAnimatedSprite anim, int clipId)
    {
        anim.animationCompleteDelegate = null;
        Destroy(anim.gameObject);
    }

    private string GetTargetIconName(string targetName)
    {
        // An unknown name returns null, and concatenating null leaves the sprite name as just
        // "TargetIcon/".
        string fileName = null;
        if ("ERI".Equals(targetName))
        {
            fileName = "0x0";
        }
        else if ("MAKI".Equals(targetName))
        {
            fileName = "0x2";
        }
        else if ("NANA".Equals(targetName))
        {
            fileName = "0x4";
        }
        else if ("NAYUKA".Equals(targetName))
        {
            fileName = "0x6";
        }
        else if ("LAYRA".Equals(targetName))
        {
            fileName = "0x8";
        }
        else if ("YUI".Equals(targetName))
        {
            fileName = "0x10";
        }
        return fileName;
    }

    private string GetTargetNameName(string targetName)
    {
        string fileName = null;
        if ("ERI".Equals(targetName))
        {
            fileName = "0x0";
        }
        else if ("MAKI".Equals(targetName))
        {
            fileName = "0x1";
        }
        else if ("NANA".Equals(targetName))
        {
            fileName = "0x2";
        }
        else if ("NAYUKA".Equals(targetName))
        {
            fileName = "0x3";
        }
        else if ("LAYRA".Equals(targetName))
        {
            fileName = "0x4";
        }
        else if ("YUI".Equals(targetName))
        {
            fileName = "0x5";
        }
        return fileName;
    }
}
