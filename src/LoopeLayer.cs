/*
 * Shows an edge-of-screen indicator for each of two targets while that target is at least 1.5
 * units from the player and not yet caught. An indicator is triggered by the target's motion
 * (trap, fall, find, a damage motion, recovery, or a 1-in-200 chance per frame) and stays eligible
 * for Config.LOOPE_TIME seconds. Each indicator holds an inert copy of the target's prefab that
 * mirrors the target's current clip and recovery effect, plus a pointer child rotated toward the
 * target. Start must find children named "Loope1" and "Loope2"; Update works only while the round
 * is live.
 */
using UnityEngine;
using System.Collections;

public class LoopeLayer : MonoBehaviour
{
    public GameObject player;
    public GameObject target1;
    public GameObject target2;
    public GameObject prefab1;
    public GameObject prefab2;
    private GameObject loope1;
    private GameObject loope2;
    private TargetAI ai1;
    private TargetAI ai2;
    private tk2dAnimatedSprite copy1;
    private tk2dAnimatedSprite copy2;
    /// <summary>
    /// True while the indicator is active, so the position reset and sound happen only on the frame
    /// it appears.
    /// </summary>
    private bool loope1Disp = false;
    private bool loope2Disp = false;
    private GameObject effect1 = null;
    private GameObject effect2 = null;
    public GameObject recoveryEffect;

    /// <summary>
    /// Set by LoopeFlagOn and cleared by a coroutine after Config.LOOPE_TIME; the indicator can be
    /// shown only while it is set.
    /// </summary>
    private bool loope1Flag;
    private bool loope2Flag;

    /// <summary>
    /// Screen width over height, set in Start; the side positions in SetPosition scale with it.
    /// </summary>
    private float dispRatio = 1.0f;
    /// <summary>
    /// Boundary angle between the top/bottom bands and the side bands in SetPosition, recomputed in
    /// Start from the screen size.
    /// </summary>
    private float dispAngle = 45.0f;
    /// <summary>
    /// Local position of the target copy inside its indicator.
    /// </summary>
    private readonly Vector3 BASE_POS = new Vector3(0, -0.2f, -0.2f);

    protected void Start()
    {
        dispRatio = (float)Screen.width / Screen.height;
        dispAngle = MathUtil.GetAngle(Screen.width, Screen.height) - 180;

        ai1 = (TargetAI)target1.GetComponent("TargetAI");
        ai2 = (TargetAI)target2.GetComponent("TargetAI");


        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            GameObject now = this.gameObject.transform.GetChild(i).gameObject;
            if ("Loope1".Equals(now.name))
            {
                loope1 = now;
            }
            else if ("Loope2".Equals(now.name))
            {
                loope2 = now;
            }
        }

        // Colours are chosen from the target GameObjects' names, which must match the names tested
        // in SetLoopeColor.
        SetLoopeColor(loope1, target1.name);
        SetLoopeColor(loope2, target2.name);
        
        copy1 = SetTargetCopy(loope1, prefab1);
        copy2 = SetTargetCopy(loope2, prefab2);

        // Both indicators start hidden; Update activates them when needed.
        loope1.SetActiveRecursively(false);
        loope2.SetActiveRecursively(false);
    }

    protected void Update()
    {
        if (Config.LOOPE_VISIBLE && Params.whistle && !Params.timeUp && !Params.failed)
        {
            if (ai1 != null && IsLoopeMotion(ai1))
            {
                LoopeFlagOn(1);
            }
            // All conditions are rechecked every frame, so the indicator hides as soon as the
            // target is caught, comes within 1.5 units, or its flag times out.
            if (loope1Flag && !Params.catchUp1 && MathUtil.GetDistance(player, target1) >= 1.5f)
            {
                // The copy's clip is restarted only when the target changes motion, not on every
                // frame.
                if (ai1.GetMotion() != copy1.clipId)
                {
                    copy1.clipId = ai1.GetMotion();
                    copy1.Play();
                }

                // At most one recovery effect is kept under the copy while the target recovers,
                // and it is destroyed when recovery ends.
                if (ai1.IsRecovery())
                {
                    if (effect1 == null)
                    {
                        effect1 = (GameObject)Instantiate(recoveryEffect);
                        effect1.transform.parent = copy1.transform;
                        effect1.transform.localPosition = new Vector3(0, 0.3f, -0.1f);
                    }
                }
                else if (effect1 != null)
                {
                    Destroy(effect1);
                    effect1 = null;
                }
                SetPosition(loope1, target1);
                if (!loope1Disp)
                {
                    loope1Disp = true;
                    loope1.SetActiveRecursively(true);
                    // Each time the indicator appears, the copy returns to its base spot and this
                    // object's sound plays.
                    copy1.transform.localPosition = BASE_POS;
                    this.gameObject.audio.Play();
                }
            }   
            else if (loope1Disp)
            {
                loope1.SetActiveRecursively(false);
                loope1Disp = false;
            }

            if (ai2 != null && IsLoopeMotion(ai2))
            {
                LoopeFlagOn(2);
            }
            if (loope2Flag && !Params.catchUp2 && MathUtil.GetDistance(player, target2) >= 1.5f)
            {
                if (ai2.GetMotion() != copy2.clipId)
                {
                    copy2.clipId = ai2.GetMotion();
                    copy2.Play();
                }

                if (ai2.IsRecovery())
                {
                    if (effect2 == null)
                    {
                        effect2 = (GameObject)Instantiate(recoveryEffect);
                        effect2.transform.parent = copy2.transform;
                        effect2.transform.localPosition = new Vector3(0, 0.3f, -0.1f);
                    }
                }
                else if (effect2 != null)
                {
                    Destroy(effect2);
                    effect2 = null;
                }

                SetPosition(loope2, target2);
                if (!loope2Disp)
                {
                    loope2Disp = true;
                    loope2.SetActiveRecursively(true);
                    copy2.transform.localPosition = BASE_POS;
                    this.gameObject.audio.Play();
                }
            }
            else if (loope2Disp)
            {
                loope2.SetActiveRecursively(false);
                loope2Disp = false;
            }
        }
    }

    private void SetLoopeColor(GameObject obj, string name)
    {
        tk2dSprite loope = (tk2dSprite)obj.gameObject.GetComponent("tk2dSprite");
        tk2dSprite edge = (tk2dSprite)obj.transform.GetChild(0).gameObject.GetComponent("tk2dSprite");
        // A name that matches none of the cases leaves both sprites unchanged.
        if (loope)
        {
            if ("Nayuka".Equals(name))
            {
                loope.spriteId = loope.GetSpriteIdByName("LoopeBody/0x0");
                // The edge sprite is always six ids after the body sprite chosen for the same
                // target.
                edge.spriteId = loope.spriteId + 6;
            }
            else if ("Layra".Equals(name))
            {
                loope.spriteId = loope.GetSpriteIdByName("LoopeBody/0x1");
                edge.spriteId = loope.spriteId + 6;
            }
            else if ("Eri".Equals(name))
            {
                loope.spriteId = loope.GetSpriteIdByName("LoopeBody/0x2");
                edge.spriteId = loope.spriteId + 6;
            }
            else if ("Maki".Equals(name))
            {
                loope.spriteId = loope.GetSpriteIdByName("LoopeBody/0x3");
                edge.spriteId = loope.spriteId + 6;
            }
            else if ("Nana".Equals(name))
            {
                loope.spriteId = loope.GetSpriteIdByName("LoopeBody/0x4");
                edge.spriteId = loope.spriteId + 6;
            }
            else if ("Yui".Equals(name))
            {
                loope.spriteId = loope.GetSpriteIdByName("LoopeBody/0x5");
                edge.spriteId = loope.spriteId + 6;
            }
        }
    }

    private tk2dAnimatedSprite SetTargetCopy(GameObject loope, GameObject prefab)
    {
        GameObject copy = (GameObject) Instantiate(prefab);
        copy.transform.parent = loope.transform;
        copy.transform.localPosition = BASE_POS;
        copy.transform.localRotation = Quaternion.identity;
        copy.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);

        // The copy is made inert, with no sound, no Rigidbody and no TargetAI, so it only plays
        // the clips Update assigns.
        copy.audio.enabled = false;
        Destroy(copy.GetComponent("Rigidbody"));
        ((TargetAI)copy.GetComponent("TargetAI")).enabled = false;

        return (tk2dAnimatedSprite)copy.GetComponent("tk2dAnimatedSprite");
    }

    private void SetPosition(GameObject loope, GameObject target)
    {
        float t_angle = MathUtil.GetAngle(player, target);

        float l_x = 0;
        float l_y = 0;
        // The pointer sits 0.15 units from the indicator centre. With x from the sine and y from
        // the cosine, an angle of 0 puts it above the centre and 90 puts it to the right, and the
        // rotation turns it the same way.
        float p_x = 0.15f * Mathf.Sin(MathUtil.DigToRad(t_angle));
        float p_y = 0.15f * Mathf.Cos(MathUtil.DigToRad(t_angle));

        // The angle picks the screen edge. Example with dispAngle 45 and dispRatio 1.5: at 30
        // degrees the indicator is on the top edge at x = 0.6 × tan 30 ≈ 0.35, y = 0.6. At 60
        // degrees it is on the right edge at x = 0.8625, y = 0.8625 × tan 30 ≈ 0.50. A negative
        // angle fits no band and leaves it at (0, 0).
        if (0 <= t_angle && t_angle <= dispAngle || 360 - dispAngle <= t_angle)
        {
            l_x = 0.6f * Mathf.Tan(MathUtil.DigToRad(t_angle));
            l_y = 0.6f;
        }
        else if (dispAngle < t_angle && t_angle < 180 - dispAngle)
        {
            l_x = 0.575f * dispRatio;
            l_y = l_x * Mathf.Tan(MathUtil.DigToRad(90 - t_angle));
        }
        else if (180 - dispAngle <= t_angle && t_angle <= 180 + dispAngle)
        {
            l_x = 0.55f * Mathf.Tan(MathUtil.DigToRad(180 - t_angle));
            l_y = -0.55f;
        }
        else if (180 + dispAngle < t_angle && t_angle < 360 - dispAngle)
        {
            l_x = -0.575f * dispRatio;
            l_y = l_x * Mathf.Tan(MathUtil.DigToRad(270 - t_angle));
        }

        loope.transform.localPosition = new Vector3(l_x, l_y, 0);

        GameObject child = loope.transform.GetChild(0).gameObject;
        child.transform.localPosition = new Vector3(p_x, p_y, 0);
        child.transform.localRotation = Quaternion.Euler(0, 0, -t_angle);
    }

    private bool IsLoopeMotion(TargetAI targetAI)
    {
        int mot = targetAI.GetMotion();
        if (mot == TargetAI.TRAP || mot == TargetAI.FALL || mot == TargetAI.FIND)
        {
            return true;
        }
        if (BaseMotion.DAMAGE_RIGHT_UP <= mot && mot <= BaseMotion.DAMAGE_LEFT_UP)
        {
            return true;
        }
        if (targetAI.IsRecovery())
        {
            return true;
        }
        // Random.Range with integer arguments excludes the upper bound, so this is true for 1 of
        // 200 values each frame.
        return (Random.Range(0, 200) == 1);
    }

    /// <summary>
    /// An already-set flag is left alone, so repeated triggers during the window neither extend it
    /// nor start extra reset coroutines.
    /// </summary>
    private void LoopeFlagOn(int no)
    {
        if (no == 1)
        {
            if (!loope1Flag)
            {
                loope1Flag = true;
                StartCoroutine(ResetLoope1Flag());   
            }
        }
        else if (no == 2)
        {
            if (!loope2Flag)
            {
                loope2Flag = true;
                StartCoroutine(ResetLoope2Flag());  
            }
        }
    }

    private IEnumerator ResetLoope1Flag()
    {
        yield return new WaitForSeconds(Config.LOOPE_TIME);
        if (loope1Flag)
        {
            loope1Flag = false;
        }
    }

    private IEnumerator ResetLoope2Flag()
    {
        yield return new WaitForSeconds(Config.LOOPE_TIME);
        if (loope2Flag)
        {
            loope2Flag = false;
        }
    }
}
