/*
 * On Awake, instantiates a copy of every prefab in the list, in array order.
 */
using UnityEngine;

public class WorldInit : MonoBehaviour {
    public GameObject[] prefabs;

    private void Awake() {
        foreach (GameObject go in prefabs) {
            Instantiate(go);
        }
    }
}
