/*
 * Builds a grid of tile sprites from a CSV of integers, and also runs in the editor. Create first
 * deletes every existing child, then creates one instance per cell whose id is zero or more. Id 0
 * uses spritePrefab2 and every other id uses spritePrefab. The first CSV line becomes the top row,
 * and each cell sits tileSize apart.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class CreateFieldTiles : MonoBehaviour {

    public GameObject spritePrefab = null;
    public GameObject spritePrefab2 = null;

    public int zeroId = 0;
    public int offset = 0;
    public bool animFlag = false;

    public TextAsset csvFile = null;

    public float tileSize = 0.3985f;

    public void Create() {
        if (spritePrefab == null || spritePrefab2 == null || csvFile == null) {
            return;
        }

        // Childは予め削除しておく。
        for (int i = gameObject.transform.GetChildCount() - 1;
            i >= 0; i--) {
            Transform child = gameObject.transform.GetChild(i);
            DestroyImmediate(child.gameObject);
        }

        // TrimEnd drops a trailing newline, which would otherwise give an empty last row that
        // int.Parse rejects. A trailing '\r' on Windows lines is tolerated by int.Parse as
        // whitespace.
        string[] lines = csvFile.text.TrimEnd().Split(new char[] { '\n' });

        for (int y = 0; y < lines.Length; y++) {
            string[] elements = lines[y].Split(new char[] { ',' });
            for (int x = 0; x < elements.Length; x++) {
                int id = int.Parse(elements[x]);
                if (id >= 0) {
                    GameObject obj = null;
                    if (id == 0) {
                        obj = (GameObject)Instantiate(spritePrefab2);
                    } else {
                        obj = (GameObject)Instantiate(spritePrefab);
                    }
                    // Rows are flipped. With 3 lines, line y = 0 becomes row 2, so the name and
                    // position match the CSV's visual layout.
                    obj.name = "(" + x + ", " + (lines.Length - y - 1) + ")";
                    obj.transform.parent = transform;
                    obj.transform.localRotation = Quaternion.identity;
                    obj.transform.localPosition = new Vector3(x, lines.Length - y - 1, 0) * tileSize;

                    if (id != 0 && animFlag == true) {
                        tk2dAnimatedSprite anim = (tk2dAnimatedSprite)obj.GetComponent("tk2dAnimatedSprite");
                        anim.clipId = (id == 0) ? zeroId : id + offset;
                        if (id == 0) {
                            anim.playAutomatically = false;
                        } else {
                            anim.Play();
                        }
                    } else {
                        tk2dSprite sp = (tk2dSprite)obj.GetComponent("tk2dSprite");
                        // Id 0 gets zeroId and any other id gets id + offset, so id 5 with offset
                        // 10 shows sprite 15.
                        sp.spriteId = (id == 0) ? zeroId : id + offset;
                    }
                }
            }
        }
    }
}
