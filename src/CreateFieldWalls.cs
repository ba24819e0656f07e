/*
 * Builds box-collider walls from a CSV of wall codes, and also runs in the editor. Create clears
 * all children and reads rows with the first line as the top row. Each positive code becomes one
 * or two walls, each made by CreateWall as an instance of wallPrefab. The instance's BoxCollider
 * is resized and moved to one edge or corner of its cell.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class CreateFieldWalls : MonoBehaviour {

    /// <summary>
    /// Walls are one third of a cell thick. With wallSize 0.3985 that is about 0.133.
    /// </summary>
    private const float THICK = 3;
    private const float HEIGHT = 1;

    public GameObject wallPrefab = null;
    public TextAsset csvFile = null;
    public float wallSize = 0.3985f;

    public void Create() {
        if (wallPrefab == null || csvFile == null) {
            return;
        }

        // Childは予め削除しておく。
        for (int i = gameObject.transform.GetChildCount() - 1;
            i >= 0; i--) {
            Transform child = gameObject.transform.GetChild(i);
            DestroyImmediate(child.gameObject);
        }

        string[] lines = csvFile.text.TrimEnd().Split(new char[] { '\n' });

        for (int y = 0; y < lines.Length; y++) {
            string[] elements = lines[y].Split(new char[] { ',' });
            for (int x = 0; x < elements.Length; x++) {
                int id = int.Parse(elements[x]);
                // Zero and negative codes leave the cell empty.
                if (id > 0) {
                    int pY = lines.Length - y - 1;
                    // The even codes 2, 4, 6 and 8 each combine two edge walls, for example 2
                    // makes edges 1 and 3. All other positive codes go straight to CreateWall.
                    if (id == 2) {
                        CreateWall(x, pY, 1);
                        CreateWall(x, pY, 3);
                    } else if (id == 4) {
                        CreateWall(x, pY, 3);
                        CreateWall(x, pY, 5);
                    } else if (id == 6) {
                        CreateWall(x, pY, 5);
                        CreateWall(x, pY, 7);
                    } else if (id == 8) {
                        CreateWall(x, pY, 7);
                        CreateWall(x, pY, 1);
                    } else {
                        CreateWall(x, pY, id);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The cell's local origin is its lower-left corner at (x, y) * wallSize, and collider centers
    /// are offsets from it. Every collider has depth HEIGHT centered at z = -0.5, so it spans z
    /// from -1 to 0. A code with no case below keeps the prefab's collider, and its name ends in
    /// "_".
    /// </summary>
    private void CreateWall(int x, int y, int id) {
        string name = "@(" + x + "," + y + ")_";

        BoxCollider col = null;
        GameObject obj = (GameObject)Instantiate(wallPrefab);
        obj.transform.parent = transform;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localPosition = new Vector3(x, y, 0) * wallSize;
        col = (BoxCollider)obj.collider;

        switch (id) {
        case 1: // HIDARI
            // Full-width strip on the top edge. With wallSize 0.3985 the center y is 0.3985 -
            // 0.0664 = 0.3321.
            col.size = new Vector3(wallSize, wallSize / THICK, HEIGHT);
            col.center = new Vector3(wallSize / 2f, wallSize - wallSize / THICK / 2f, -0.5f);
            name += "d";
            break;
        case 3: // MIGI
            // Full-height strip on the right edge.
            col.size = new Vector3(wallSize / THICK, wallSize, HEIGHT);
            col.center = new Vector3(wallSize - wallSize / THICK / 2f, wallSize / 2f, -0.5f);
            name += "l";
            break;
        case 5: // SHITA
            // Strip on the bottom edge, centered one half-thickness above the cell bottom.
            col.size = new Vector3(wallSize, wallSize / THICK, HEIGHT);
            col.center = new Vector3(wallSize / 2f, wallSize / THICK / 2f, -0.5f);
            name += "u";
            break;
        case 7: // UE
            // Strip on the left edge.
            col.size = new Vector3(wallSize / THICK, wallSize, HEIGHT);
            col.center = new Vector3(wallSize / THICK / 2f, wallSize / 2f, -0.5f);
            name += "r";
            break;
        case 9: // HIDARI SHITA
            // The four corner codes 9 to 12 make a small square, one thickness on each side. This
            // one is in the top-right corner.
            col.size = new Vector3(wallSize / THICK, wallSize / THICK, HEIGHT);
            col.center = new Vector3(wallSize - wallSize / THICK / 2f, wallSize - wallSize / THICK / 2f, -0.5f);
            name += "d-l";
            break;
        case 10: // MIGI SHITA
            // Small square in the bottom-right corner.
            col.size = new Vector3(wallSize / THICK, wallSize / THICK, HEIGHT);
            col.center = new Vector3(wallSize - wallSize / THICK / 2f, wallSize / THICK / 2f, -0.5f);
            name += "l-u";
            break;
        case 11: // MIGI UE
            // Small square in the bottom-left corner.
            col.size = new Vector3(wallSize / THICK, wallSize / THICK, HEIGHT);
            col.center = new Vector3(wallSize / THICK / 2f, wallSize / THICK / 2f, -0.5f);
            name += "u-r";
            break;
        case 12: // HIDARI UE
            // Small square in the top-left corner.
            col.size = new Vector3(wallSize / THICK, wallSize / THICK, HEIGHT);
            col.center = new Vector3(wallSize / THICK / 2f, wallSize - wallSize / THICK / 2f, -0.5f);
            name += "r-d";
            break;
        }
        obj.name = name;
    }
}
