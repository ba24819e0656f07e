/*
 * Spawns objects for an item at the player's position, under the player's parent, using this
 * object's rotation. Use always places a trap. Failure may instead place one of up to four failure
 * prefabs. The enable flag is only stored and returned here, for callers to consult.
 */
using UnityEngine;
using System;

public class ItemAction : MonoBehaviour {

    public GameObject trap = null;
    public GameObject failure1 = null;
    public GameObject failure2 = null;
    public GameObject failure3 = null;
    public GameObject failure4 = null;

    bool enable = true;

    public void Use(GameObject player) {
        GameObject newObj = (GameObject)Instantiate(trap);
        newObj.transform.parent = player.transform.parent;
        newObj.transform.localRotation = gameObject.transform.localRotation;
        newObj.transform.localPosition = player.transform.localPosition;

        ((BoxCollider)newObj.collider).size = new Vector3(0.01f, 1, 0.01f);
    }

    public bool Failure(GameObject player) {
        if (failure1 != null
            || failure2 != null
            || failure3 != null
            || failure4 != null) {

            GameObject obj = null;
            // Range with int arguments excludes the maximum, giving 0 to 19. Each failure slot
            // therefore has a 1 in 20 chance, so even with all four set a failure happens at most
            // 20% of the time. An empty chosen slot returns false.
            int id = UnityEngine.Random.Range(0, 20);
            switch (id) {
            case 0:
                obj = failure1;
                break;
            case 1:
                obj = failure2;
                break;
            case 2:
                obj = failure3;
                break;
            case 3:
                obj = failure4;
                break;
            }

            if (obj != null) {
                GameObject newObj = (GameObject)Instantiate(obj);
                newObj.transform.parent = player.transform.parent;
                newObj.transform.localRotation = gameObject.transform.localRotation;
                newObj.transform.localPosition = player.transform.localPosition;
                return true;
            }
        }
        return false;
    }

    public void SetEnabled(bool enable) {
        this.enable = enable;
    }

    public bool IsEnabled() {
        return this.enable;
    }
}
