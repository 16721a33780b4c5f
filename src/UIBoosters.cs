/*
 * Displays the four booster buttons and reflects PlayerBoosters state on their icons. The button
 * handlers forward to PlayerBoosters' Try methods. RefreshView decides which icons are visible and
 * sets their fill. Every frame, Update shows the shared effect while any booster is on and drains
 * the fill of running ones.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBoosters : MonoBehaviour {
    public GameObject boosterEffect;
    public Image speedUp;
    public Image invisible;
    public Image silent;
    public Image invincible;

    private static UIBoosters _instance;

    /// <summary>
    /// Lazily finds and caches the scene's UIBoosters.
    /// </summary>
    public static UIBoosters Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UIBoosters>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Refreshing on enable syncs the icons with the booster state at that moment.
    /// </summary>
    void OnEnable() {
        RefreshView();
    }

    /// <summary>
    /// Handlers only request activation; icons are shown or hidden only when RefreshView runs
    /// again.
    /// </summary>
    public void OnSpeedUp() {
        PlayerBoosters.Instance.TrySpeedUp();
    }

    public void OnInvisible() {
        PlayerBoosters.Instance.TryInvisible();
    }

    public void OnSilent() {
        PlayerBoosters.Instance.TrySilent();
    }

    public void OnInvincible() {
        PlayerBoosters.Instance.TryInvincible();
    }

    /// <summary>
    /// An icon shows while its booster is available or running. Fill is set only when available:
    /// full while idle, otherwise remaining time over maximum. A running but unavailable booster
    /// keeps its fill until Update changes it.
    /// </summary>
    public void RefreshView() {
        speedUp.gameObject.SetActive(PlayerBoosters.Instance.speedUp_available || PlayerBoosters.Instance.speedUp_on);
        if (PlayerBoosters.Instance.speedUp_available) {
            if (!PlayerBoosters.Instance.speedUp_on) {
                speedUp.fillAmount = 1f;
            } else {
                // Example: 2.5 of 10 seconds left gives 0.25; a timer that has gone below zero is
                // clamped to an empty fill.
                speedUp.fillAmount = Mathf.Max(0f, PlayerBoosters.Instance.speedUp_timer / PlayerBoosters.Instance.speedUp_timer_max);
            }
        }

        invisible.gameObject.SetActive(PlayerBoosters.Instance.invisible_available || PlayerBoosters.Instance.invisible_on);
        if (PlayerBoosters.Instance.invisible_available) {
            if (!PlayerBoosters.Instance.invisible_on) {
                invisible.fillAmount = 1f;
            } else {
                invisible.fillAmount = Mathf.Max(0f, PlayerBoosters.Instance.invisible_timer / PlayerBoosters.Instance.invisible_timer_max);
            }
        }

        silent.gameObject.SetActive(PlayerBoosters.Instance.silent_available || PlayerBoosters.Instance.silent_on);
        if (PlayerBoosters.Instance.silent_available) {
            if (!PlayerBoosters.Instance.silent_on) {
                silent.fillAmount = 1f;
            } else {
                silent.fillAmount = Mathf.Max(0f, PlayerBoosters.Instance.silent_timer / PlayerBoosters.Instance.silent_timer_max);
            }
        }

        invincible.gameObject.SetActive(PlayerBoosters.Instance.invincible_available || PlayerBoosters.Instance.invincible_on);
        if (PlayerBoosters.Instance.invincible_available) {
            if (!PlayerBoosters.Instance.invincible_on) {
                invincible.fillAmount = 1f;
            } else {
                invincible.fillAmount = Mathf.Max(0f, PlayerBoosters.Instance.invincible_timer / PlayerBoosters.Instance.invincible_timer_max);
            }
        }
    }

    /// <summary>
    /// Update drains fills of running boosters but never shows or hides icons.
    /// </summary>
    void Update() {
        boosterEffect.SetActive(PlayerBoosters.Instance.isAnyBoosterOn);
        if (PlayerBoosters.Instance.speedUp_on) {
            speedUp.fillAmount = Mathf.Max(0f, PlayerBoosters.Instance.speedUp_timer / PlayerBoosters.Instance.speedUp_timer_max);
        }

        if (PlayerBoosters.Instance.invisible_on) {
            invisible.fillAmount = Mathf.Max(0f, PlayerBoosters.Instance.invisible_timer / PlayerBoosters.Instance.invisible_timer_max);
        }

        if (PlayerBoosters.Instance.silent_on) {
            silent.fillAmount = Mathf.Max(0f, PlayerBoosters.Instance.silent_timer / PlayerBoosters.Instance.silent_timer_max);
        }

        if (PlayerBoosters.Instance.invincible_on) {
            invincible.fillAmount = Mathf.Max(0f, PlayerBoosters.Instance.invincible_timer / PlayerBoosters.Instance.invincible_timer_max);
        }
    }
}
