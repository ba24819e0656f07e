/*
 * Fills a 15×15 grid of spritePrefab instances one unit apart, named by their coordinates. It
 * never clears existing children, so each call adds another 225 objects.
 */
using UnityEngine;

/**
 * デバッグ専用※使用禁止
 */
[ExecuteInEditMode]
public class CreateObjectTest : MonoBehaviour {

    public GameObject spritePrefab = null;

    public void Create() {
        for (int y = 0; y < 15; y++) {
            for (int x = 0; x < 15; x++) {
                GameObject obj = (GameObject)Instantiate(spritePrefab);
                obj.name = "(" + x + ", " + y + ")";
                obj.transform.parent = transform;
                obj.transform.localRotation = spritePrefab.transform.localRotation;
                obj.transform.localPosition = new Vector3(x, y, 0);
            }
        }
    }
}
