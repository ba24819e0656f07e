/*
 * Sets the header's stage-number sprite from the stage field, or destroys the header when
 * Config.GUI_VISIBLE is off.
 */
using UnityEngine;

public class DisplayHeader : MonoBehaviour
{
    public int stage = 1;

    void Awake()
    {
        if (Config.GUI_VISIBLE)
        {
            for (int i = 0; i < this.gameObject.transform.GetChildCount(); i++)
            {
                Transform child = this.gameObject.transform.GetChild(i);
                if ("StageNum".Equals(child.gameObject.name))
                {
                    // Only stages 1 to 3 change the sprite; stage 2, for example, selects
                    // "StageNum/0x1". Any other value leaves the sprite as placed in the scene.
                    if (1 <= stage && stage <= 3)
                    {
                        tk2dSprite sprite = (tk2dSprite)child.gameObject.GetComponent("tk2dSprite");
                        sprite.spriteId = sprite.GetSpriteIdByName("StageNum/0x" + (stage - 1));
                    }
                }
            }
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
