/*
 * Controls the in-game HUD as a scene singleton. Button handlers toggle their own buttons and
 * forward to player components such as PlayerMovement, PlayerTriggers, PlayerWeapons and
 * PlayerAudio. Other methods switch between HUD, map, pause, game-over, level-end and loading
 * views, using SetActiveAll as the shared HUD switch; pausing also sets timeScale.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

    private static UIManager _instance;

    public GameObject mobileControl;
    public GameObject inGameUI;
    public GameObject doorBtn;
    public GameObject hideBtn;
    public GameObject revealBtn;
    public GameObject pickBtn;
    public GameObject attackBtn;
    public GameObject timerBack;
    public GameObject policeFlares;
    public GameObject crouchButton;
    public GameObject unCrouchButton;
    public GameObject runButton;
    public Text textRunButton;
    public GameObject hunterButton;
    public OxygenBarScript breatheBar;

    public Transform noicePulsarPlace;
    public GameObject noicePulsarPrefab;

    public GameObject mapView;

    public GameObject darkPanel;

    public GameObject initGameOver;
    public GameObject trueGameOver;

    public GameObject levelEnd;

    public GameObject pause;

    public GameObject loading;
    
    /// <summary>
    /// Lazily finds and caches the scene's UIManager.
    /// </summary>
    public static UIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UIManager>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Puts movement into normal walk state, so PlayerMovement.Instance must already be available
    /// here.
    /// </summary>
    void Start () {
        timerBack.SetActive(false);
        NormalState();
    }

    void Update() {

    }

    public void SetActiveAll(bool state) {
        inGameUI.SetActive(state);
        mobileControl.SetActive(state);
        // Police flares follow the timer backdrop's visibility, not the state argument.
        policeFlares.SetActive(timerBack.activeInHierarchy);
        
        // Hiding also closes the map, but showing never reopens it.
        if (!state) {
            mapView.SetActive(false);
        }
    }

    /// <summary>
    /// The button stays hidden until AttackEnd shows it again, blocking repeat taps in between.
    /// </summary>
    public void Attack() {
        attackBtn.SetActive(false);
        PlayerWeapons.Instance.AttackWithCurrentWeapon();
    }

    public void AttackEnd() {
        attackBtn.SetActive(true);
    }
	
	/// <summary>
    /// Shows a noise pulse of the given radius on the minimap
    /// </summary>
    public void NoticeStepOrBreathe(float radius) {
        MinimapScript mScript = FindObjectOfType<MinimapScript>();
        // Without a minimap in the scene no pulse is created.
        if (!mScript) {
            return;
        }

        Transform noticeParent = noicePulsarPlace.transform;
        GameObject notice = Instantiate(noicePulsarPrefab, noticeParent, false);
        RectTransform rt = notice.transform as RectTransform;
        // Pixel size is radius times minimap scale times noise spread: radius 4, 10 px per meter
        // and coefficient 1.5 give a 60 by 60 pulse.
        float cursize = radius * mScript.pxForUnityMeter * PlayerAudio.Instance.noiceSpreadCoef;
        rt.sizeDelta = new Vector2(cursize, cursize);
    }
    
    public void DoorInteract() {
        PlayerTriggers.Instance.DoorInteract();
    }
    
    public void ShowMap() {
        LANRIDORFlurry.Instance.pSetEventStr("Enter Map");
        // SetActiveAll(false) turns the map off, so the map must be enabled after it.
        SetActiveAll(false);
        mapView.SetActive(true);
    }
    
    public void HideMap() {
        LANRIDORFlurry.Instance.pSetEventStr("Close Map");
        mapView.SetActive(false);
        SetActiveAll(true);
    }

    public void StartHiding() {
        hideBtn.SetActive(false);
        PlayerTriggers.Instance.StartHiding();
    }

    public void StartRevealing() {
        revealBtn.SetActive(false);
        PlayerTriggers.Instance.StartRevealing();
    }

    /// <summary>
    /// All three movement buttons hide while crouching starts; CrouchedState later shows only the
    /// stand-up button.
    /// </summary>
    public void StartCrouching() {
        runButton.SetActive(false);
        crouchButton.SetActive(false);
        unCrouchButton.SetActive(false);
        PlayerMovement.Instance.StartCrouching();
    }

    public void CrouchedState() {
        unCrouchButton.SetActive(true);
    }

    public void StartUnCrouching() {
        PlayerMovement.Instance.StartUnCrouching();
        unCrouchButton.SetActive(false);
        crouchButton.SetActive(false);
        runButton.SetActive(false);
    }

    public void ChangeSpeed() {
        // The label names the mode the next tap switches to: RUN while walking, WALK while
        // running.
        if (PlayerMovement.Instance.running) {
            NormalState();
            textRunButton.text = "RUN";
        } else {
            RunningState();
            textRunButton.text = "WALK";
        }
    }

    public void RunningState() {
        PlayerMovement.Instance.running = true;
        crouchButton.SetActive(false);
    }

    public void NormalState() {
        PlayerMovement.Instance.crouched = false;
        PlayerMovement.Instance.running = false;
        runButton.SetActive(true);
        crouchButton.SetActive(true);
        unCrouchButton.SetActive(false);
    }

    public void HoldBreathe() {
        // The drain amount grows with hunter level: level 2 drains 7.
        breatheBar.Drain(5 + PlayerMovement.Instance.hunterLevel);
        PlayerAudio.Instance.HoldBreathe(true);
    }

    public void ReleaseBreathe() {
        PlayerAudio.Instance.HoldBreathe(false);
        breatheBar.Restore();
    }

    public void BreatheRestored() {
        hunterButton.SetActive(true);
    }

    public void InitGameOver() {
        SetActiveAll(false);
        darkPanel.SetActive(true);
    }

    public void GameOverShots() {
        initGameOver.SetActive(true);
    }

    public void TrueGameOver() {
        trueGameOver.SetActive(true);
    }

    public void EndLevel() {
        SetActiveAll(false);
        levelEnd.SetActive(true);
    }

    /// <summary>
    /// timeScale is zeroed after the HUD is hidden and GBNHZshow is called with the pause key.
    /// </summary>
    public void PauseOn() {
        pause.SetActive(true);
        SetActiveAll(false);
        GBNHZshow.Instance.Show("pause");
        Time.timeScale = 0f;
    }

    public void PauseOff() {
        LANRIDORFlurry.Instance.pSetEventStr("Tap Resume PW");
        pause.SetActive(false);
        SetActiveAll(true);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Hides the HUD, map, pause, first game-over and level-end views, but leaves darkPanel and
    /// trueGameOver as they are.
    /// </summary>
    public void Loading() {
        SetActiveAll(false);
        pause.SetActive(false);
        initGameOver.SetActive(false);
        levelEnd.SetActive(false);
        loading.SetActive(true);
    }
}
