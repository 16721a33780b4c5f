using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The breath bar. Drain empties the fill from where it stands over the given seconds; Restore refills a full
/// bar in restoreTime seconds.
/// </summary>
public class OxygenBarScript : MonoBehaviour {
    public float restoreTime = 5f;

    private Image bar;
    private float drainSpeed;
    private bool draining;
    private bool restoring;

    void Awake() {
        bar = GetComponent<Image>();
    }

    public void Drain(float seconds) {
        drainSpeed = bar.fillAmount / seconds;
        draining = true;
        restoring = false;
    }

    public void Restore() {
        draining = false;
        restoring = true;
    }

    void Update() {
        if (draining) {
            bar.fillAmount = Mathf.Max(0f, bar.fillAmount - drainSpeed * Time.deltaTime);
            if (bar.fillAmount <= 0f) {
                draining = false;
                UIManager.Instance.hunterButton.SetActive(false);
                PlayerAudio.Instance.BreatheOverHold();
                UIManager.Instance.ReleaseBreathe();
            }
        } else if (restoring) {
            bar.fillAmount = Mathf.Min(1f, bar.fillAmount + Time.deltaTime / restoreTime);
            if (bar.fillAmount >= 1f) {
                restoring = false;
                UIManager.Instance.BreatheRestored();
            }
        }
    }
}
