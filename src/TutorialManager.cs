/*
 * Shows one tutorial panel at a time and pauses the game while it is up. Each Show method
 * activates its panel, remembers it and sets timeScale to 0. Hide deactivates the remembered
 * panel, releases the player's held breath, stores a PlayerPrefs flag named after the panel and
 * restores time. For success and fail, Hide hands control to GameManager instead.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {
    public GameObject tStartGame;
    public GameObject tBlueKey;
    public GameObject tSpaceSuit;
    public GameObject tRedKey;
    public GameObject tFinalKey;
    public GameObject tNoStorageKey;
    public GameObject tNoFinalKey;
    public GameObject tNoSpaceSuit;
    public GameObject tNoAnything;
    public GameObject tSuccess;
    public GameObject tFail;

    [HideInInspector]
    public GameObject tMonsterInfo;
    [HideInInspector]
    public GameObject tDoorLocked;
    [HideInInspector]
    public GameObject tFoundKey;
    [HideInInspector]
    public GameObject tFoundHideout;

    /// <summary>
    /// Only the latest panel is remembered; showing another before Hide overwrites it, and Hide
    /// then closes just that one.
    /// </summary>
    private GameObject isShown;

    private static TutorialManager _instance;

    /// <summary>
    /// Lazily finds and caches the scene's TutorialManager; stays null if none exists.
    /// </summary>
    public static TutorialManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<TutorialManager>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// A timeScale of 0 freezes time-based gameplay until Hide sets it back to 1.
    /// </summary>
    private void Show(GameObject tutorial) {
        tutorial.SetActive(true);
        isShown = tutorial;
        Time.timeScale = 0f;
    }

    public void ShowStartGame() {
        Show(tStartGame);
    }

    public void ShowBlueKey() {
        Show(tBlueKey);
    }

    public void ShowSpaceSuit() {
        Show(tSpaceSuit);
    }

    public void ShowRedKey() {
        Show(tRedKey);
    }

    public void ShowFinalKey() {
        Show(tFinalKey);
    }

    public void ShowNoStorageKey() {
        Show(tNoStorageKey);
    }

    public void ShowNoFinalKey() {
        Show(tNoFinalKey);
    }

    public void ShowNoSpaceSuit() {
        Show(tNoSpaceSuit);
    }

    public void ShowNoAnything() {
        Show(tNoAnything);
    }

    public void ShowSuccess() {
        Show(tSuccess);
    }

    public void ShowFail() {
        Show(tFail);
    }
    
    /// <summary>
    /// These four panels show only while their PlayerPrefs flag is 0, so each appears until it has
    /// been dismissed once.
    /// </summary>
    public void ShowMonsterInfo() {
        if (PlayerPrefs.GetInt("tMonsterInfo", 0) == 0) {
            Show(tMonsterInfo);
        }
    }

    public void ShowDoorLocked() {
        if (PlayerPrefs.GetInt("tDoorLocked", 0) == 0) {
            Show(tDoorLocked);
        }
    }

    public void ShowFoundKey() {
        if (PlayerPrefs.GetInt("tFoundKey", 0) == 0) {
            Show(tFoundKey);
        }
    }

    public void ShowFoundHideout() {
        if (PlayerPrefs.GetInt("tFoundHideout", 0) == 0) {
            Show(tFoundHideout);
        }
    }

    /// <summary>
    /// Breath is released whichever panel was shown; the flag written uses the key named after that
    /// panel.
    /// </summary>
    public void Hide() {
        isShown.SetActive(false);
        UIManager.Instance.ReleaseBreathe();
        if (isShown == tStartGame) {
            PlayerPrefs.SetInt("tStartGame", 1);
        } else if (isShown == tBlueKey) {
            PlayerPrefs.SetInt("tBlueKey", 1);
        } else if (isShown == tSpaceSuit) {
            PlayerPrefs.SetInt("tSpaceSuit", 1);
        } else if (isShown == tRedKey) {
            PlayerPrefs.SetInt("tRedKey", 1);
        } else if (isShown == tFinalKey) {
            PlayerPrefs.SetInt("tFinalKey", 1);
        } else if (isShown == tNoStorageKey) {
            PlayerPrefs.SetInt("tNoStorageKey", 1);
        } else if (isShown == tNoFinalKey) {
            PlayerPrefs.SetInt("tNoFinalKey", 1);
        } else if (isShown == tNoSpaceSuit) {
            PlayerPrefs.SetInt("tNoSpaceSuit", 1);
        } else if (isShown == tSuccess) {
            // Success and fail return before timeScale is restored, leaving GameManager to
            // complete the level or end the game.
            PlayerPrefs.SetInt("tSuccess", 1);
            GameManager.Instance.LevelComplete(GameManager.Instance.gameLevel);
            return;
        } else if (isShown == tFail) {
            PlayerPrefs.SetInt("tFail", 1);
            GameManager.Instance.TrueGameOver();
            return;
        } else if (isShown == tMonsterInfo) {
            PlayerPrefs.SetInt("tMonsterInfo", 1);
        } else if (isShown == tDoorLocked) {
            PlayerPrefs.SetInt("tDoorLocked", 1);
        } else if (isShown == tFoundKey) {
            PlayerPrefs.SetInt("tFoundKey", 1);
        } else if (isShown == tFoundHideout) {
            PlayerPrefs.SetInt("tFoundHideout", 1);
        }
        // tNoAnything has no branch, so hiding it stores no flag and only restores time scale.
        Time.timeScale = 1f;
    }
}
