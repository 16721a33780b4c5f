/*
 * Hides loadingPanel when GBNHZinit reports the load, whatever the result. The listener is removed
 * when the object is destroyed.
 */
using UnityEngine;

public class LANRIDORLoading : MonoBehaviour {
    public GameObject loadingPanel;

    void Start () {
        GBNHZinit.AddOnLoadListener(OnLoad);
    }

    void OnDestroy() {
        GBNHZinit.RemoveOnLoadListener(OnLoad);
    }

    void OnLoad(bool ok) {
        loadingPanel.SetActive(false);
    }
}
