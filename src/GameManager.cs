/*
 * Runs one level: loads saved gold and level, counts down the level timer, starts game over and
 * pays level rewards. The money setter saves "Gold" and updates every totalMoneys text, while
 * autoCountingIncome adds to a running income and passes the same amount into money. Update calls
 * GameOver at 00:00, which starts a three-second sequence: shots, then the tutorial fail screen.
 * ToMenu and ToShop store a MenuWindowN value and load scene 0. Restart saves the level and
 * reloads scene 1.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
    private static GameManager _instance;
    public static GameManager Instance {
        get {
            // Looked up with FindObjectOfType on first use and cached; stays null if no
            // GameManager is in the scene.
            if (_instance == null)
                _instance = GameObject.FindObjectOfType<GameManager>();
            return _instance;
        }
    }

    public int gameLevel;

    private int _money;
    public int money {
        get { return _money; }
        set {
            _money = value;
            PlayerPrefs.SetInt("Gold", value);
            foreach (var item in totalMoneys) {
                item.text = value.ToString();
            }
        }
    }
    private int _levelIncome;
    public int autoCountingIncome {
        get { return _levelIncome; }
        set {
            // Adds rather than assigns: with income at 100, assigning 300 gives 400 and adds 300
            // to money.
            _levelIncome += value;
            money += value;
            foreach (var item in incomeMoneys) {
                item.text = _levelIncome.ToString();
            }
        }
    }

    public GameObject timedMessage;

    public GameObject msgDoorLocked;
    public GameObject msgDoorUnlocked;

    public Text[] totalMoneys;
    public Text[] incomeMoneys;
    public Text[] timers;

    public Text levelRewardText;
    public Text noCopsBonusText;

    public bool runTimer;
    private double timeInSeconds;
    private System.TimeSpan levelTimer;
    private System.TimeSpan currentLevelTime;
    private int previousMinutes;

    private bool playedShots;
    private float trueGameOverTimer;

    private int[] levelrewards = new int[] { 100, 200, 300 };
    private int noCopsReward = 100;

    /// <summary>
    /// Seconds per level, indexed by gameLevel - 1. FromSeconds(120.99) starts the display at 02:00
    /// rather than 01:59, because Minutes and Seconds truncate.
    /// </summary>
    private double[] leveltimers = new double[] { 120.99, 90.99, 60.99 };

    private void Awake() {
        money = PlayerPrefs.GetInt("Gold", 0);
        // Clearing the field and then adding 0 sets every incomeMoneys text to "0" and leaves
        // money unchanged.
        _levelIncome = 0;
        autoCountingIncome = 0;

        gameLevel = PlayerPrefs.GetInt("Level", 0);
    }

    private void Start () {
        TutorialManager.Instance.ShowStartGame();

        timeInSeconds = 0.0; previousMinutes = 0;
        SetLevelTimer(false);
    }

    public void SetLevelTimer(bool increase) {
        // The extra 60 seconds stays in the array, and timeInSeconds is not reset, so the time
        // left grows by a minute.
        if(increase) leveltimers[gameLevel-1] += 60;
        levelTimer = System.TimeSpan.FromSeconds(leveltimers[gameLevel - 1]);
    }

    void Update () {
        if (runTimer) {
            // Only the first running frame finds timerBack inactive, so the message, timer and
            // flares are switched on once.
            if(!UIManager.Instance.timerBack.activeSelf) {
                timedMessage.SetActive(true);
                UIManager.Instance.timerBack.SetActive(true);
                UIManager.Instance.policeFlares.SetActive(true);
            }

            timeInSeconds += Time.deltaTime;
            currentLevelTime = levelTimer - System.TimeSpan.FromSeconds(timeInSeconds);

            int min = currentLevelTime.Minutes;
            int sec = currentLevelTime.Seconds;
            string time = string.Format("{0:D2}:{1:D2}", min, sec);
            foreach (var item in timers) {
                item.text = time;
            }

            // This matches on any remaining time below one second, and GameOver clears runTimer so
            // it fires only once.
            if(min == 0 && sec == 0) {
                GameOver();
            }
        }
        // The 3-second countdown from GameOver plays the shots once, when under a second remains,
        // then calls the fail screen when it reaches zero, after which the branch stops running.
        if(trueGameOverTimer > 0) {
            trueGameOverTimer -= Time.deltaTime;

            if(trueGameOverTimer < 1 && !playedShots) {
                UIManager.Instance.GameOverShots();
                PlayerAudio.Instance.PlayGameOverSequence(1); // shots
                playedShots = true;
            }

            if(trueGameOverTimer <= 0) {
                TutorGameOver();
                PlayerAudio.Instance.PlayGameOverSequence(2); // fadeout
            }
        }
    }

    public void ToMenu(bool fromPause = false) {
        PlayerPrefs.SetInt("MenuWindowN", 1);
        // TrueGameOver and LevelComplete leave timeScale at 0, so it must be restored before
        // loading.
        Time.timeScale = 1;
        UIManager.Instance.Loading();

        if(fromPause) LANRIDORFlurry.Instance.pSetEventStr("Tap Main Menu PW");
        Application.LoadLevel(0);
    }

    public void ToShop() {
        PlayerPrefs.SetInt("MenuWindowN", 2);
        Time.timeScale = 1;
        UIManager.Instance.Loading();
        Application.LoadLevel(0);
    }

    public void Restart(bool fromPause = false) {
        Time.timeScale = 1;
        UIManager.Instance.Loading();

        if(fromPause) LANRIDORFlurry.Instance.pSetEventStr("Tap Replay PW");
        LANRIDORFlurry.Instance.pSetEventStr("Replay Level "+gameLevel);
        // Saving gameLevel lets Awake in the reloaded scene read the same level back.
        PlayerPrefs.SetInt("Level", gameLevel);
        Application.LoadLevel(1);
    }

    public void GameOver() {
        runTimer = false;

        UIManager.Instance.InitGameOver();

        PlayerAudio.Instance.PlayGameOverSequence(0);
        trueGameOverTimer = 3.0f;
    }
    private void TutorGameOver() {
        TutorialManager.Instance.ShowFail();
    }

    public void TrueGameOver() {
        GBNHZshow.Instance.Show("lose");
        LANRIDORFlurry.Instance.pSetEventStr("Lose Level " + gameLevel);

        UIManager.Instance.TrueGameOver();
        // Stops Time.deltaTime, which freezes the countdowns in Update.
        Time.timeScale = 0;
    }

    public void LevelComplete(int level) {
        // Completion reports for any other level are ignored.
        if(gameLevel != level) return;

        GBNHZshow.Instance.Show("win");
        LANRIDORFlurry.Instance.pSetEventStr("Win Level " + gameLevel);
        Time.timeScale = 0;

        int levelReward = levelrewards[level - 1];
        // The bonus is paid only when FridayHumanManager is not waiting for police.
        int noCopsBonus = FridayHumanManager.Instance.waitingForPolice ? 0 : noCopsReward;

        levelRewardText.text = levelReward.ToString();
        noCopsBonusText.text = noCopsBonus.ToString();

        // Level 2 with no police pays 200 + 100 = 300, which goes to both the income total and
        // money.
        autoCountingIncome = levelReward + noCopsBonus;

        PlayerAudio.Instance.PlayLevelComplete();
        UIManager.Instance.EndLevel();

        // MaxLevel only rises: finishing level 3 stores 4. Level advances to the next level but is
        // capped at 3.
        PlayerPrefs.SetInt("MaxLevel", Mathf.Max(gameLevel+1, PlayerPrefs.GetInt("MaxLevel", 1)));
        PlayerPrefs.SetInt("Level", Mathf.Min(gameLevel+1, 3));
    }
}
