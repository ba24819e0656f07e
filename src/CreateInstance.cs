/*
 * Makes a prefab-based copy of this object's children. Create builds a new sibling with this
 * object's name, parent, local position and rotation. For each child, GetPrefab picks the slot
 * whose prefab name equals the child's name. An instance of that prefab is placed under the new
 * parent at the child's local position and rotation, and tk2dSprite scale is copied across.
 * Children with no matching prefab are logged and skipped, and this object is left unchanged.
 */
using UnityEngine;
using System;

/**
 * デバッグ専用※使用禁止
 */
[ExecuteInEditMode]
public class CreateInstance : MonoBehaviour {

    public GameObject prefab01 = null;
    public GameObject prefab02 = null;
    public GameObject prefab03 = null;
    public GameObject prefab04 = null;
    public GameObject prefab05 = null;
    public GameObject prefab06 = null;
    public GameObject prefab07 = null;
    public GameObject prefab08 = null;
    public GameObject prefab09 = null;
    public GameObject prefab10 = null;

    public void Create() {
        GameObject parent = new GameObject();
        parent.name = gameObject.name;
        // The new object is parented before its local values are set, so they are read against the
        // same parent as this object's.
        parent.transform.parent = gameObject.transform.parent;
        parent.transform.localPosition = gameObject.transform.localPosition;
        parent.transform.localRotation = gameObject.transform.localRotation;

        // Walking backwards adds the copies to the new parent in reverse child order.
        for (int i = gameObject.transform.GetChildCount() - 1;
            i >= 0; i--) {
            Transform child = gameObject.transform.GetChild(i);

            GameObject prefab = GetPrefab(child.name);
            if (prefab == null) {
                Debug.Log("'" + child.name + "' prefab is null");
            } else {
                GameObject obj = (GameObject)Instantiate(prefab);
                // Using the prefab's name keeps the "(Clone)" suffix off the copy.
                obj.name = prefab.name;
                obj.transform.parent = parent.transform;
                obj.transform.localPosition = child.localPosition;
                obj.transform.localRotation = child.localRotation;

                // Scale is copied only when the child has a tk2dSprite. If the prefab has none,
                // objSp is null and the assignment throws.
                tk2dSprite childSp = (tk2dSprite)child.GetComponent("tk2dSprite");
                if (childSp != null) {
                    tk2dSprite objSp = (tk2dSprite)obj.GetComponent("tk2dSprite");
                    objSp.scale = childSp.scale;
                }
            }
        }
    }

    /// <summary>
    /// The first slot in order 01 to 10 whose name matches wins, so with duplicate names the lower
    /// slot is used. Returns null when nothing matches.
    /// </summary>
    private GameObject GetPrefab(string name) {
        GameObject obj = null;
        if (prefab01 != null && prefab01.name.Equals(name)) {
            obj = prefab01;
        } else if (prefab02 != null && prefab02.name.Equals(name)) {
            obj = prefab02;
        } else if (prefab03 != null && prefab03.name.Equals(name)) {
            obj = prefab03;
        } else if (prefab04 != null && prefab04.name.Equals(name)) {
            obj = prefab04;
        } else if (prefab05 != null && prefab05.name.Equals(name)) {
            obj = prefab05;
        } else if (prefab06 != null && prefab06.name.Equals(name)) {
            obj = prefab06;
        } else if (prefab07 != null && prefab07.name.Equals(name)) {
            obj = prefab07;
        } else if (prefab08 != null && prefab08.name.Equals(name)) {
            obj = prefab08;
        } else if (prefab09 != null && prefab09.name.Equals(name)) {
            obj = prefab09;
        } else if (prefab10 != null && prefab10.name.Equals(name)) {
            obj = prefab10;
        }
        return obj;
    }
}
