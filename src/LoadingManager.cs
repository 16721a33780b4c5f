/*
 * Spreads scene instantiation over frames while a progress bar and an animated LOADING label show.
 * ParentManager components on the direct children of each generic base list the prefabs to create
 * under them, with local transforms. LoadingManager.Update runs a state machine: it instantiates
 * the bases and counts all listed children, then instantiates the location, then loads one
 * ParentManager per state in blocks. After every parent is done, it hides itself and the panel and
 * activates the listed objects.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Lists the prefabs to clone under this object and the local position, rotation and scale each
/// clone gets; LoadingManager reads one from every direct child of a base.
/// </summary>
public class ParentManager : MonoBehaviour {
    [System.Serializable]
    public class ChildInfo {
        public Object prefab;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
    }
    
    public ChildInfo[] childsInfo;
}

public class LoadingManager : MonoBehaviour {
    public GameObject[] genericBase; // new base
    public GameObject location; // second base
    public GameObject panelLoading; // panel with loading image
    public Text txtLoading; // loading message
    public Image loadingProgress; // loading bar with fill amount
    public GameObject[] activateAfterDone; // objects to activate when done loading
    
    /// <summary>
    /// Shows the panel with an empty bar before the first frame; objectsTotal starts at 1 so the
    /// bar's division is never by zero, and with 99 listed children the bar ends at 99/100.
    /// </summary>
    void Awake() {
        panelLoading.SetActive(true);
        objectsLoaded = 0;
        objectsTotal = 1;
        loadingProgress.fillAmount = 0f;

        dotsLoadingState = 0;
        UpdateDotsLoadingState();
    }

    void Start() {
        loadingState = 0;

        // setting clip planes of the first enabled camera
        Camera[] allCameras = GameObject.FindObjectsOfType<Camera>();
        for (int i = 0; i < allCameras.Length; i++) {
            if (allCameras[i].enabled) {
                 allCameras[i].nearClipPlane = 0.01f;
                 allCameras[i].farClipPlane = 1000f;
                break;
            }
        }
    }

    private int dotsLoadingCounter;
    private int dotsLoadingState;
    
    private int loadingState; // init -> generic ini -> location ini -> part->part->part
    private int objectsLoaded;
    private int objectsTotal;
    
    private int partLoaded;
    private int partTotal;
    private ParentManager currentParent;

    /// <summary>
    /// donePart is set when the current parent is finished (and by state 2) and makes Update
    /// advance loadingState at the end of that frame; finishLoading makes the next Update shut the
    /// loader down.
    /// </summary>
    private bool donePart;
    private bool finishLoading;

    private int usedParents;
    private const int blockSize = 50;

    /// <summary>
    /// Rebuilds the label as LOADING plus 0 to 3 dots; the counter adds a dot every 10 calls and
    /// wraps after three, so at one call per frame the dots change every 10 frames.
    /// </summary>
    private void UpdateDotsLoadingState() {
        txtLoading.text = "LOADING";
        for (int i = 0; i < dotsLoadingState; i++) {
            txtLoading.text += ".";
        }
        dotsLoadingCounter++;
        if (dotsLoadingCounter == 10) {
            dotsLoadingCounter = 0;
            dotsLoadingState++;
        }

        if (dotsLoadingState > 3) {
            dotsLoadingState = 0;
        }
    }

    private void UpdateProgressBar() {
        loadingProgress.fillAmount = 1f * objectsLoaded / objectsTotal;
    }
	
	void Update () {
        if (finishLoading) {
            gameObject.SetActive(false);
            panelLoading.SetActive(false);
            activateAfterDone.ToList().ForEach(p => p.SetActive(true));
            return;
        }
        
        if (loadingState == 0) {
            for (int i = 0; i < genericBase.Length; i++) {
                // Each entry is replaced by its clone, so later states and NextParentManager read
                // scene instances rather than the prefabs.
                genericBase[i] = Instantiate(genericBase[i]);
                foreach (Transform t in genericBase[i].transform) {
                    var pm = t.GetComponent<ParentManager>();
                    if (pm != null) {
                        objectsTotal += pm.childsInfo.Length;
                    } else {
                        Debug.LogError("ParentManager expected!");
                    }
                }
            }
            loadingState++;
        } else if (loadingState == 1) {
            loadingState++;
        } else if (loadingState == 2) {
            if (location != null) {
                location = Instantiate(location);
            }
            donePart = true;
        } else if (loadingState - 3 < genericBase.Sum(g => g.transform.childCount)) {
            if (donePart) {
                donePart = false;
                currentParent = NextParentManager();
                partLoaded = 0;
                partTotal = currentParent.childsInfo.Length;
            }
            // At most blockSize clones per frame: a parent with 120 children takes frames of 50,
            // 50 and 20; with exactly 50, completion is only detected on the following frame.
            for (int i = 0; i < blockSize; i++) {
                if (partLoaded == partTotal) {
                    donePart = true;
                    break;
                }
                // The cast requires each prefab entry to reference a Transform, since Instantiate
                // returns a clone of the same type.
                var go = (Transform) Instantiate(currentParent.childsInfo[partLoaded].prefab);
                go.SetParent(currentParent.transform);
                go.localPosition = currentParent.childsInfo[partLoaded].position;
                go.localRotation = currentParent.childsInfo[partLoaded].rotation;
                go.localScale = currentParent.childsInfo[partLoaded].scale;
                objectsLoaded++;
                partLoaded++;
            }
        } else {
            finishLoading = true;
        }

        UpdateProgressBar();
        UpdateDotsLoadingState();

        if (donePart) {
            loadingState++;
        }
    }

    /// <summary>
    /// Returns the child at flattened index usedParents across all bases and advances it, so
    /// successive calls walk parents in order; returns null once all are used.
    /// </summary>
    private ParentManager NextParentManager() {
        int current = 0;
        for (int i = 0; i < genericBase.Length; i++) {
            for (int j = 0; j < genericBase[i].transform.childCount; j++) {
                if (usedParents == current) {
                    usedParents++;
                    return genericBase[i].transform.GetChild(j).GetComponent<ParentManager>();
                }
                current++;
            }    
        }
        return null;
    }
}
