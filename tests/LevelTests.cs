/*
 * Runs scene-level play tests. Each test class derives from LevelPlay, whose constructor zeroes
 * both movement axes. Most tests then call Start, which saves a level number, loads scene 1 and
 * closes the start tutorial before the test acts. Input goes in through Run commands (axis, wait,
 * click, goto), time moves forward through Frame and FramesUntil, and the scene is read back by
 * name through Find, Host.Find, Label, Active and Playing. PlayerPrefs carry values into each
 * load, so prefs a test sets before Start shape the loaded level, and the test reads them back
 * afterwards to check what was saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// Scene 1 as the start builds it: a level started from saved values, its start tutorial closed.
/// </summary>
public abstract class LevelPlay : Play {
    /// <summary>
    /// Both axes start at 0 so no leftover stick input moves the player. Walk depends on this,
    /// since it returns Vertical to 0 after each stride.
    /// </summary>
    protected LevelPlay() { Run("axis Vertical 0", "axis Horizontal 0"); }

    /// <summary>
    /// Order matters here. The level number must be saved before Host.Load(1) so the scene can read
    /// it, and the 0.1 s wait lets the scene set up before the close button is clicked. Closing the
    /// start tutorial is what puts timeScale back from 0 to 1, as LevelLoadTests checks.
    /// </summary>
    protected void Start(int level) {
        PlayerPrefs.SetInt("Level", level);
        Host.Load(1);
        Run("wait 0.1", "click StartGameClose TutorialManager.Hide");
    }

    /// <summary>
    /// These helpers look objects up by name on every call, so they still work after a reload
    /// replaces the scene. Nothing is kept between loads.
    /// </summary>
    protected static FridayHumanManager Humans { get { return Find<FridayHumanManager>("Humans"); } }
    protected static Transform Player { get { return Host.Find("Player").transform; } }
    protected static bool Active(string name) { return Host.Find(name).activeInHierarchy; }
    protected static string Label(string name) { return Find<Text>(name).text; }
    protected static bool Playing(string name) { return Find<AudioSource>(name).isPlaying; }
    protected static Animator Anim(FridayHumanMind h) { return h.GetComponent<Animator>(); }

    /// <summary>
    /// Advances one step of Program.FrameTime. FramesUntil and Shake measure time in these steps.
    /// </summary>
    protected static void Frame() { Host.Frame(Program.FrameTime); }

    /// <summary>Frames until the condition holds; how many it took, or -1.</summary>
    protected static int FramesUntil(Func<bool> done, float seconds) {
        // Seconds become frames at 30 per second, so 2 s allows at most 60 frames. The condition
        // is checked before each frame, so if it already holds the result is 0. A last check after
        // the final frame returns the full count, 60 in that case, so -1 only means the condition
        // never held.
        for (int i = 0; i < seconds * 30f; i++) {
            if (done()) return i;
            Frame();
        }
        return done() ? (int)(seconds * 30f) : -1;
    }

    /// <summary>The distance walked forward with the stick held for the seconds.</summary>
    protected float Walk(float seconds) {
        // This is the straight-line distance between the start and end points, so turning or being
        // blocked shortens it. Tests compare it with a speed times one second, for example 3.6 for
        // a normal walk with Stat_0 at 1.
        var from = Player.position;
        Run("axis Vertical 1", "wait " + seconds, "axis Vertical 0");
        return Vector3.Distance(from, Player.position);
    }

    /// <summary>The camera's widest shake over the next 1.6 s (one shake goes out and back in 1 s).</summary>
    protected static float Shake() {
        // The camera's local offset from its parent is read as the shake, so this returns 0 when
        // the camera is still. 48 frames at 30 per second covers the 1.6 s window.
        var cam = Host.Find("MainCamera").transform;
        float most = 0f;
        for (int i = 0; i < 48; i++) {
            Frame();
            most = Mathf.Max(most, cam.localPosition.magnitude);
        }
        return most;
    }

    /// <summary>Puts the player and the humans where no route passes.</summary>
    protected static void Aside(params FridayHumanMind[] humans) {
        // The player moves to z -100 and each given human moves 100 units further along z, so they
        // end up far apart. With no humans passed, only the player moves.
        Player.position = new Vector3(0f, 0f, -100f);
        foreach (var h in humans) h.transform.position += new Vector3(0f, 0f, 100f);
    }

    /// <summary>
    /// A human counts as screaming only while its mouth source plays a clip from the male or female
    /// scream lists. A hurt or death clip on the same source does not count.
    /// </summary>
    protected static bool Screaming(FridayHumanMind h) {
        var audio = h.GetComponent<FridayHumanAudio>();
        return audio.mouth.isPlaying && audio.screamsMale.Concat(audio.screamsFemale).Contains(audio.mouth.clip);
    }
}

public class LevelLoadTests : LevelPlay {
    [Fact]
    public void LoadingPanelCountsDotsAndHidesThenStartTutorialPausesUntilClosed() {
        // Starts from scene 0 and picks level 1 through the menu instead of calling Start, so the
        // loading panel and the start tutorial can be watched.
        Host.Load(0);
        Run("click Level1 MenuManager.SelectLevel 1", "wait 0.04");
        var fills = new List<float>();
        var texts = new HashSet<string>();
        // The lambda samples the bar fill and the loading text on every frame until the panel
        // hides. Requiring more than 10 frames means loading lasted long enough to collect several
        // samples.
        Assert.True(FramesUntil(() => {
            fills.Add(Find<Image>("LoadingBar").fillAmount);
            texts.Add(Label("LoadingText"));
            return !Active("LoadingPanel");
        }, 2f) > 10);
        // The list equals its sorted copy only if the fill never went backwards. The last sample
        // is just under 1 because it was taken on the frame before the panel closed.
        Assert.Equal(fills.OrderBy(f => f), fills);
        Assert.True(fills.Last() > 0.99f && fills.Last() < 1f);
        Assert.Contains("LOADING", texts);
        Assert.Contains("LOADING.", texts);
        // 300 cloned chairs and tables must exist once the panel is gone, so furniture spawning
        // has finished by the time loading ends.
        Assert.Equal(300, Host.Objects().Count(g => g.name == "Chair(Clone)" || g.name == "Table(Clone)"));
        Assert.True(Active("HouseLights"));
        Assert.False(Active("AdLoadingPanel"));
        Assert.Equal(1, Find<GameManager>("GameManager").gameLevel);
        Assert.InRange(Camera.main.nearClipPlane, 0.001f, Camera.main.farClipPlane - 1f);

        // The start tutorial holds timeScale at 0 until its close button is clicked, and closing
        // it sets timeScale back to 1.
        Assert.True(Active("StartGameTutorial"));
        Assert.Equal(0f, Time.timeScale);
        Run("click StartGameClose TutorialManager.Hide");
        Assert.False(Active("StartGameTutorial"));
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("ERROR", Log);
    }

    [Fact]
    public void EachLevelSpawnsItsHumansAtDistinctSpawnsAndSetsItsPoliceTime() {
        // Loads scene 1 three times in one test. Humans is looked up again after each load, so it
        // always reads the current level's humans.
        foreach (var level in new[] { 1, 2, 3 }) {
            PlayerPrefs.SetInt("Level", level);
            Host.Load(1);
            Run("wait 0.1");
            var places = Humans.allHumans.Select(h => h.transform.position).ToList();
            // Level n has 4 + n humans, so 5, 6 and 7 for levels 1 to 3.
            Assert.Equal(4 + level, places.Count);
            // Each human must stand within 0.01 of some child of Spawns. Counting distinct
            // position strings then shows that no two humans share a spawn.
            Assert.All(places, p => Assert.Contains(Host.Find("Spawns").transform.Cast<Transform>(), s => Vector3.Distance(s.position, p) < 0.01f));
            Assert.Equal(places.Count, places.Select(p => p.ToString()).Distinct().Count());

            // The police timer stays hidden until runTimer is set. Here it is set by hand only to
            // read each level's starting time.
            Assert.False(Active("TimerBack"));
            Find<GameManager>("GameManager").runTimer = true;
            Run("wait 0.1");
            // Level 1 starts at 02:00 and each later level has 30 s less. The 0.1 s wait is too
            // short to change the seconds shown.
            Assert.Equal(new[] { "02:00", "01:30", "01:00" }[level - 1], Label("Timer"));
        }
    }
}

public class MoveTests : LevelPlay {
    [Fact]
    public void SpeedFollowsStatRunAndCrouchAndCrouchingLowersTheHeadFirst() {
        // Stat_0 is saved as 1 before Start so the loaded player uses it, and every speed measured
        // below depends on that value.
        PlayerPrefs.SetInt("Stat_0", 1);
        Start(1);
        var head = Host.Find("Head").transform;
        // At 0.3 s the head is still between standing and crouched height, and all three movement
        // buttons stay hidden while it moves. By 0.7 s it has settled at 1.475 and only UnCrouch
        // shows.
        Run("click CrouchButton UIManager.StartCrouching", "wait 0.3");
        Assert.InRange(head.localPosition.y, 1.476f, 1.59f);
        Assert.False(Active("UnCrouchButton") || Active("CrouchButton") || Active("RunButton"));
        Run("wait 0.4");
        Assert.Equal(1.475f, head.localPosition.y, 3);
        Assert.True(Active("UnCrouchButton"));
        // With Stat_0 at 1, the distances covered in one second are 2.1 crouched, 3.6 walking and
        // 5.1 running, each 1.5 apart.
        Assert.Equal(2.1f, Walk(1f), 2);

        Run("click UnCrouchButton UIManager.StartUnCrouching", "wait 0.7");
        Assert.True(Active("RunButton") && Active("CrouchButton"));
        Assert.False(Active("UnCrouchButton"));
        Assert.True(head.localPosition.y > 1.5f);
        Assert.Equal(3.6f, Walk(1f), 2);

        // ChangeSpeed toggles. The first click switches to running, relabels the button WALK and
        // hides crouch. The second click switches back to walking and relabels it RUN.
        Run("click RunButton UIManager.ChangeSpeed");
        Assert.Equal("WALK", Label("RunLabel"));
        Assert.False(Active("CrouchButton"));
        Assert.Equal(5.1f, Walk(1f), 2);
        Run("click RunButton UIManager.ChangeSpeed");
        Assert.Equal("RUN", Label("RunLabel"));
        Assert.Equal(3.6f, Walk(1f), 2);
    }

    [Fact]
    public void StepsReachHumansWithinTheirRadiusAndPulseOnTheMinimapAsBreathingDoes() {
        Start(1);
        // The player stands at (0, -40). Near is about 4.0 units away (square root of 3.5² + 2²)
        // and far about 7.3. The step's hearing radius is expected to fall between these, so only
        // near gets a path.
        var near = Humans.allHumans[0];
        var far = Humans.allHumans[1];
        Player.position = new Vector3(0f, 0f, -40f);
        near.transform.position = new Vector3(3.5f, 0f, -38f);
        far.transform.position = new Vector3(7f, 0f, -38f);
        var pulses = Host.Find("NoisePulses").transform;
        // Minimap pulses are told apart by width: 60 px marks a step and 30 px marks a breath.
        Func<float, IEnumerable<GameObject>> sized = px => pulses.Cast<Transform>().Where(t => ((RectTransform)t).sizeDelta.x == px).Select(t => t.gameObject);

        Run("axis Vertical 1");
        Assert.True(FramesUntil(() => sized(60f).Any(), 1f) > 0);
        Run("axis Vertical 0");
        Assert.True(near.GetComponent<NavMeshAgent>().hasPath);
        Assert.False(far.GetComponent<NavMeshAgent>().hasPath);
        Assert.True(Playing("FootLeft") || Playing("FootRight"));

        var breaths = new HashSet<GameObject>();
        // The lambda always returns false, so this runs the full 4 s and collects every breath
        // pulse. Three or four breaths in that time is the expected rate.
        FramesUntil(() => { breaths.UnionWith(sized(30f)); return false; }, 4f);
        Assert.InRange(breaths.Count, 3, 4);
    }
}

public class HumanTests : LevelPlay {
    [Fact]
    public void HumansWanderAndRelaxWithoutCallingWhenThePlayerIsAway() {
        Start(1);
        // With no arguments, Aside moves only the player and leaves the humans at their spawns.
        Aside();
        var walked = new HashSet<FridayHumanMind>();
        var rested = new HashSet<FridayHumanMind>();
        // SpeedState 1 with a path counts as walking. A human counts as rested only if it was seen
        // walking first and then shows state 0, so a human that never moved cannot count as
        // rested.
        FramesUntil(() => {
            foreach (var h in Humans.allHumans) {
                if (Anim(h).GetInteger("SpeedState") == 1 && h.GetComponent<NavMeshAgent>().hasPath) walked.Add(h);
                else if (walked.Contains(h) && Anim(h).GetInteger("SpeedState") == 0) rested.Add(h);
            }
            return false;
        }, 20f);
        // All five level-1 humans must both walk and rest within 20 s. With the player away, the
        // police timer must never appear.
        Assert.Equal(5, walked.Count);
        Assert.Equal(5, rested.Count);
        Assert.False(Active("TimerBack"));
    }

    [Fact]
    public void SeenPlayerMakesAHumanScreamAndRunToTheWorkingPhoneWhichCallsThePolice() {
        Start(1);
        var h = Humans.allHumans[0];
        // The player is put 4 units in front of the human on every frame, so it stays in view
        // while the human turns or moves. This repeats until SpeedState 2 shows the human fleeing.
        Assert.True(FramesUntil(() => {
            Player.position = h.transform.position + h.transform.forward * 4f;
            return Anim(h).GetInteger("SpeedState") == 2;
        }, 5f) >= 0);
        Assert.True(Screaming(h));
        // Once the human flees, the player is moved away so that only the run to the phone goes
        // on.
        Player.position = new Vector3(0f, 0f, -100f);

        // The timer appears once some human stands within 1.5 of the working phone and
        // waitingForPolice is set. Two seconds later it reads 01:58, counting down from level 1's
        // 02:00.
        Assert.True(FramesUntil(() => Active("TimerBack"), 10f) >= 0);
        Assert.Contains(Humans.allHumans, x => Vector3.Distance(x.transform.position, Humans.workingPhone.position) < 1.5f);
        Assert.True(Humans.waitingForPolice);
        Assert.True(Active("PoliceFlares") && Active("PoliceMessage"));
        Run("wait 2");
        Assert.Equal("01:58", Label("Timer"));
    }

    [Fact]
    public void RelaxingHumanWhoHearsThePlayerAndHeadsToThePhoneCallsThePolice() {
        Start(1);
        Aside();
        var h = Humans.allHumans[0];
        // The stereotype is set before any sound is heard. NoticeSound(1000) is then called
        // repeatedly until the human leaves state 0, so the test does not rely on a single call
        // being enough.
        h.stereotype = HumanStereotype.Sucker;
        Assert.Equal(0, Anim(h).GetInteger("SpeedState"));
        while (Anim(h).GetInteger("SpeedState") == 0) h.NoticeSound(1000f);
        Assert.True(FramesUntil(() => Active("TimerBack"), 20f) >= 0);
    }
}

public class AttackTests : LevelPlay {
    [Fact]
    public void EachSwingHitsAHumanInReachOnceFirstWoundingThenKilling() {
        Start(1);
        var h = Humans.allHumans[0];
        var audio = h.GetComponent<FridayHumanAudio>();
        // The player stands 1.5 units back along z from the human, within swing reach.
        h.transform.position = new Vector3(0f, 0f, -40f);
        Player.position = new Vector3(0f, 0f, -41.5f);

        // The attack button hides for the swing and comes back within a second. The hit itself has
        // landed by 0.3 s.
        Run("click AttackButton UIManager.Attack");
        Assert.False(Active("AttackButton"));
        Assert.True(Playing("WeaponSound"));
        Run("wait 0.3");
        Assert.True(h.isWounded);
        Assert.Contains(audio.mouth.clip, audio.hurtMale.Concat(audio.hurtFemale));
        Assert.Contains(Host.Objects(), g => g.name.StartsWith("Blood") && g.name.EndsWith("(Clone)"));
        Assert.True(FramesUntil(() => Active("AttackButton"), 1f) > 0);
        // The first hit sets Wounded but not Killed. The camera shake for a single wound peaks at
        // about 0.01.
        Assert.Equal(1, Anim(h).GetInteger("Wounded"));
        Assert.Equal(0, Anim(h).GetInteger("Killed"));
        Assert.InRange(Shake(), 0.0099f, 0.0101f);

        // A second swing at the already wounded human kills it, sets playedDeath and plays a death
        // clip, and the button is back after 0.7 s.
        Run("click AttackButton UIManager.Attack", "wait 0.7");
        Assert.Equal(1, Anim(h).GetInteger("Killed"));
        Assert.True(audio.playedDeath);
        Assert.Contains(audio.mouth.clip, audio.deathMale.Concat(audio.deathFemale));
        Assert.True(Active("AttackButton"));
    }

    [Fact]
    public void HumanBehindAnotherIsOutOfSightOfTheSwing() {
        Start(1);
        var front = Humans.allHumans[0];
        var back = Humans.allHumans[1];
        // Back stands 0.8 further along z, directly behind front as seen from the player. Two
        // swings kill front and leave back unwounded, so a swing stops at the first body in line.
        front.transform.position = new Vector3(0f, 0f, -40f);
        back.transform.position = new Vector3(0f, 0f, -39.2f);
        Player.position = new Vector3(0f, 0f, -41.5f);
        Run("click AttackButton UIManager.Attack", "wait 0.7", "click AttackButton UIManager.Attack", "wait 0.7");
        Assert.Equal(1, Anim(front).GetInteger("Killed"));
        Assert.False(back.isWounded);
    }

    [Fact]
    public void SwingIntoAWallHitsNothing() {
        Start(1);
        Aside();
        Player.position = new Vector3(0f, 0f, -41.5f);
        // The humans are moved aside and a Wall box is made near the player. The swing must leave
        // no blood clone and log no ERROR.
        Make.Box(Make.Obj("Wall", null, 0f, 1.5f, -40f), 4f, 3f, 0.2f, false);
        Run("click AttackButton UIManager.Attack", "wait 0.7");
        Assert.DoesNotContain("ERROR", Log);
        Assert.DoesNotContain(Host.Objects(), g => g.name.StartsWith("Blood") && g.name.EndsWith("(Clone)"));
    }
}

public class EndTests : LevelPlay {
    [Fact]
    public void KillingEveryoneShowsSuccessWhoseCloseGivesRewardsAndProgress() {
        // Gold starts at 50 so the sum can be traced: a 100 level reward plus a 100 bonus for no
        // police gives 200 income and 250 gold in total.
        PlayerPrefs.SetInt("Gold", 50);
        Start(1);
        Aside();
        // Ten cheat hits on level 1's five humans. CheatTests shows that hits wound every human
        // before killing any, so two hits each kill everyone.
        for (int i = 0; i < 10; i++) Run("click CheatHit InGameCheat.HitRandom", "wait 0.1");
        // The success tutorial shows first, with time stopped. The level end screen appears only
        // after that tutorial is closed.
        Assert.True(Active("SuccessTutorial"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Active("LevelEnd"));

        Run("click SuccessClose TutorialManager.Hide");
        Assert.Equal("100", Label("LevelReward"));
        Assert.Equal("100", Label("NoCopsBonus"));
        Assert.Equal("200", Label("LevelIncome"));
        Assert.Equal("250", Label("Gold"));
        Assert.Equal("250", Label("LevelEndGold"));
        Assert.Equal(250, PlayerPrefs.GetInt("Gold"));
        Assert.True(Playing("GameOverSounds"));
        Assert.True(Active("LevelEnd"));
        Assert.False(Active("InGameUI") || Active("MobileControl"));
        // Winning level 1 raises both MaxLevel and Level to 2, and logs the win ad and the
        // analytics event.
        Assert.Equal(2, PlayerPrefs.GetInt("MaxLevel"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.Contains("Ad 'win'", Log);
        Assert.Contains("Analytics event: Win Level 1", Log);
    }

    [Fact]
    public void OtherLevelsCompletionIsIgnoredAndCalledPoliceCostTheBonus() {
        // MaxLevel is set to 5, above the level being played, so completing level 3 must not lower
        // it.
        PlayerPrefs.SetInt("MaxLevel", 5);
        Start(3);
        // Completing level 2 while level 3 is loaded changes nothing: no end screen appears and no
        // win event is logged.
        Run("click GameManager GameManager.LevelComplete 2");
        Assert.False(Active("LevelEnd"));
        Assert.DoesNotContain("Win Level", Log);

        // Once police were called the bonus drops to 0, so the saved gold of 300 is the level 3
        // reward alone. Level stays at 3 and MaxLevel stays at 5.
        Humans.waitingForPolice = true;
        Run("click GameManager GameManager.LevelComplete 3");
        Assert.Equal("300", Label("LevelReward"));
        Assert.Equal("0", Label("NoCopsBonus"));
        Assert.Equal(300, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(5, PlayerPrefs.GetInt("MaxLevel"));
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        Assert.Contains("Analytics event: Win Level 3", Log);
    }

    [Fact]
    public void PoliceTimeRunningOutDarkensThenShootsThenFailsAndItsCloseEndsTheGame() {
        Start(1);
        Aside();
        Find<GameManager>("GameManager").runTimer = true;
        Run("wait 0.1");
        Assert.True(Active("TimerBack") && Active("PoliceFlares"));
        // 0.1 s had already passed, so one 119 s frame leaves 0.9 s of the 02:00 limit, shown as
        // 00:01.
        Host.Frame(119f);
        Assert.Equal("00:01", Label("Timer"));

        // When time runs out, the dark panel appears faintly and the game UI, controls and flares
        // hide. About 60 frames (2 s) later the shots start and the panel is fully dark. About 30
        // frames (1 s) after that the fail tutorial shows, with time stopped.
        Assert.True(FramesUntil(() => Active("DarkPanel"), 2.5f) >= 0);
        Assert.Equal("00:00", Label("Timer"));
        Assert.False(Active("InGameUI") || Active("MobileControl") || Active("PoliceFlares"));
        Assert.True(Playing("GameOverFade"));
        Assert.True(Find<Image>("DarkPanel").color.a < 0.1f);
        int shots = FramesUntil(() => Active("GameOverShots"), 3f);
        Assert.InRange(shots, 57, 63);
        Assert.True(Playing("GameOverShotsSound"));
        Assert.Equal(1f, Find<Image>("DarkPanel").color.a, 2);
        Assert.InRange(FramesUntil(() => Active("FailTutorial"), 2f), 27, 33);
        Assert.True(Playing("GameOverFadeOut"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Active("GameOver"));
        // The lose event and the lose ad come only after the fail tutorial is closed, not when it
        // opens.
        Assert.DoesNotContain("Lose Level", Log);

        Run("click FailClose TutorialManager.Hide");
        Assert.True(Active("GameOver"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Ad 'lose'", Log);
        Assert.Contains("Analytics event: Lose Level 1", Log);
    }

    [Fact]
    public void DyingStopsThePlayerDropsTheHeadAndRunsTheGameOver() {
        Start(1);
        Aside();
        var head = Host.Find("Head");
        // Die is clicked with the argument 0,2,-99 as written. It turns off the triggers, weapons
        // and movement components, and turns on the head's collider.
        Run("click Player PlayerMovement.Die 0,2,-99");
        Assert.False(Active("PlayerTriggers") || Active("Weapons"));
        Assert.False(Find<MouseLook>("Player").enabled || Find<NavMeshAgent>("Player").enabled || Find<PlayerMovement>("Player").enabled);
        Assert.True(head.GetComponent<BoxCollider>().enabled);
        Assert.True(Playing("GameOverSounds"));
        Assert.True(Active("DarkPanel"));

        // With the movement components turned off, holding forward for 0.5 s leaves the feet
        // exactly where they were. Meanwhile the head, now with its collider on, falls below a
        // height of 1.
        var feet = Player.position;
        Run("axis Vertical 1", "wait 0.5", "axis Vertical 0");
        Assert.Equal(feet, Player.position);
        Assert.True(head.transform.position.y < 1f);
        // About 2.6 s later the fail tutorial shows, the same end sequence the timer test times.
        Run("wait 2.6");
        Assert.True(Active("FailTutorial"));
    }
}

public class HunterTests : LevelPlay {
    [Fact]
    public void HoldingDrainsTheBarOverFivePlusHunterLevelSecondsThenRefills() {
        // With Stat_1 at 2, the breath lasts 5 + 2 = 7 s. That is 7 × 30 = 210 frames, checked as
        // 208 to 212.
        PlayerPrefs.SetInt("Stat_1", 2);
        Start(1);
        var bodies = Humans.allHumans.Select(h => h.GetComponentInChildren<SkinnedMeshRenderer>()).ToList();
        // Hunting means the heartbeat is playing, the hunter camera, grayscale and reverb are on,
        // and every human body uses the Hunt material on layer 8. The normal check below requires
        // all of these off and every body back on layer 0.
        Func<bool> hunting = () => Playing("Heartbeat") && Active("HunterCamera") && Find<Grayscale>("MainCamera").enabled && Find<AudioReverbZone>("Player").enabled
            && bodies.All(b => b.material.name == "Hunt" && b.gameObject.layer == 8);
        Func<bool> normal = () => !Playing("Heartbeat") && !Active("HunterCamera") && !Find<Grayscale>("MainCamera").enabled && !Find<AudioReverbZone>("Player").enabled
            && bodies.All(b => b.material.name != "Hunt" && b.gameObject.layer == 0);
        var bar = Find<Image>("BreathBar");

        Run("click HunterButton UIManager.HoldBreathe");
        Assert.True(hunting());
        // An empty bar ends the hunt by itself: the hunter button hides and hard breathing plays
        // until the bar has refilled to 1.
        Assert.InRange(FramesUntil(() => bar.fillAmount == 0f, 8f), 208, 212);
        Assert.False(Active("HunterButton"));
        Assert.True(Playing("HardBreathe"));
        Assert.True(normal());
        Assert.True(FramesUntil(() => bar.fillAmount == 1f, 20f) >= 0);
        Assert.True(Active("HunterButton"));

        // Releasing after 1 s ends the hunt at once and keeps the button shown. After 1 s more the
        // bar is already above 0.9.
        Run("click HunterButton UIManager.HoldBreathe", "wait 1");
        Assert.True(hunting());
        Run("click HunterButton UIManager.ReleaseBreathe");
        Assert.True(normal());
        Assert.True(Active("HunterButton"));
        Run("wait 1");
        Assert.True(bar.fillAmount > 0.9f);
    }
}

public class BoosterTests : LevelPlay {
    [Fact]
    public void BoostersWorkOnceAndAreSavedSpent() {
        // All four boosters are saved as 1 before Start, so the level shows a button for each.
        foreach (var b in new[] { "speedUp", "invisible", "silent", "invincible" }) PlayerPrefs.SetInt(b, 1);
        Start(1);
        var speed = Find<Image>("BoosterSpeed");
        Assert.True(Active("BoosterSpeed") && Active("BoosterInvincible") && speed.fillAmount == 1f);
        Assert.False(Active("BoosterEffect"));
        Run("click BoosterSpeed UIBoosters.OnSpeedUp", "click BoosterSilent UIBoosters.OnSilent", "click BoosterInvisible UIBoosters.OnInvisible");
        Assert.True(Playing("BoosterSpeedSound") && Playing("BoosterSilentSound") && Playing("BoosterInvisibleSound"));
        Run("wait 0.1");
        Assert.True(Active("BoosterEffect"));

        // The walk without any stat is 3 per second, as measured once the booster ends, so the
        // speed booster doubles it to 6. Silent stops footstep sounds and the 60 px step pulse.
        Assert.Equal(6f, Walk(1f), 2);
        Assert.False(Playing("FootLeft") || Playing("FootRight"));
        Assert.DoesNotContain(Host.Find("NoisePulses").transform.Cast<Transform>(), t => ((RectTransform)t).sizeDelta.x == 60f);

        var h = Humans.allHumans[0];
        // While invisible, a human with the player 4 units in front never flees or screams in 3 s.
        // The -1 result confirms the condition never held.
        Assert.Equal(-1, FramesUntil(() => {
            Player.position = h.transform.position + h.transform.forward * 4f;
            return Anim(h).GetInteger("SpeedState") == 2 || Screaming(h);
        }, 3f));
        // The speed button's fill drains as the booster runs. A second click while it is active
        // must log only one use.
        Assert.InRange(speed.fillAmount, 0.55f, 0.62f);
        Run("click BoosterSpeed UIBoosters.OnSpeedUp");
        Assert.Single(Log.Split('\n'), l => l.Contains("Use booster = speedUp"));

        // The speed booster ends within 6 s and plays the end sound. Silent has ended too, while
        // invincible, which was never clicked, still shows and the walk is back to 3.
        Assert.True(FramesUntil(() => !Active("BoosterSpeed"), 6f) > 0);
        Assert.True(Playing("BoosterEndSound"));
        Assert.False(Active("BoosterEffect") || Active("BoosterSilent"));
        Assert.True(Active("BoosterInvincible"));
        Assert.Equal(3f, Walk(1f), 2);

        // Restart saves the three spent boosters as 0 and leaves the unused invincible at 1.
        // Because speedUp is now 0, its button is not shown in the replayed level.
        Run("click PauseRestart GameManager.Restart", "wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("speedUp") + PlayerPrefs.GetInt("silent") + PlayerPrefs.GetInt("invisible"));
        Assert.Equal(1, PlayerPrefs.GetInt("invincible"));
        Assert.False(Active("BoosterSpeed"));
    }
}

public class PauseTests : LevelPlay {
    [Fact]
    public void PauseStopsTimeResumeRestoresAndRestartReplaysTheLevel() {
        // Level 2 is used so that the replay can be recognised by its 6 humans.
        Start(2);
        Run("click PauseButton UIManager.PauseOn");
        Assert.True(Active("Pause"));
        Assert.False(Active("InGameUI") || Active("MobileControl"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Ad 'pause'", Log);
        Run("click Resume UIManager.PauseOff");
        Assert.False(Active("Pause"));
        Assert.True(Active("InGameUI") && Active("MobileControl"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("Analytics event: Tap Resume PW", Log);

        // Restart with true first shows the Leaving panel, then reloads the same level and logs
        // the replay events.
        Run("click PauseButton UIManager.PauseOn", "click PauseRestart GameManager.Restart true");
        Assert.True(Active("Leaving"));
        Run("wait 0.1");
        Assert.Equal(2, Find<GameManager>("GameManager").gameLevel);
        Assert.Equal(6, Humans.allHumans.Count);
        Assert.Contains("Analytics event: Tap Replay PW", Log);
        Assert.Contains("Analytics event: Replay Level 2", Log);
    }

    [Fact]
    public void MenuAndShopLeaveForTheirMenuScreens() {
        Start(1);
        // ToMenu with true lands on the levels screen and puts timeScale back to 1, even though
        // the pause had set it to 0.
        Run("click PauseButton UIManager.PauseOn", "click PauseMenu GameManager.ToMenu true", "wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Active("LevelsScreen"));
        Assert.False(Active("StartScreen") || Active("ShopScreen"));
        Assert.Contains("Analytics event: Tap Main Menu PW", Log);

        // Level 1 is started again from the menu. Leaving through the shop opens the shop screen
        // and saves MenuWindowN as 0.
        Run("click Level1 MenuManager.SelectLevel 1", "wait 0.1", "click StartGameClose TutorialManager.Hide");
        Run("click PauseButton UIManager.PauseOn", "click PauseShop GameManager.ToShop", "wait 0.1");
        Assert.True(Active("ShopScreen"));
        Assert.False(Active("LevelsScreen"));
        Assert.Equal(0, PlayerPrefs.GetInt("MenuWindowN"));
    }
}

public class MapTests : LevelPlay {
    [Fact]
    public void MapCentresOnThePlayerAndMinimapFollowsPositionTurnAndFloor() {
        Start(1);
        // In this case the player at x 3, z -2 moves the minimap floor to (-30, 20), and the full
        // map puts its player marker at (30, -20). Facing 90° turns the arrow to 315°.
        Player.position = new Vector3(3f, 0f, -2f);
        Player.rotation = Quaternion.Euler(0f, 90f, 0f);
        Run("wait 0.1");
        var floor0 = (RectTransform)Host.Find("MinimapFloor0").transform;
        Assert.Equal(new Vector2(-30f, 20f).ToString(), floor0.anchoredPosition.ToString());
        Assert.Equal(315f, Host.Find("MinimapArrow").transform.localRotation.eulerAngles.z, 1);

        Run("click MapButton UIManager.ShowMap");
        Assert.True(Active("Map"));
        Assert.False(Active("InGameUI") || Active("MobileControl"));
        Assert.Equal(new Vector2(30f, -20f).ToString(), ((RectTransform)Host.Find("MapPlayer").transform).anchoredPosition.ToString());
        Assert.Equal("MinimapFloor0", Find<Image>("MapImage").sprite.name);
        Run("click MapClose UIManager.HideMap");
        Assert.False(Active("Map"));
        Assert.True(Active("InGameUI") && Active("MobileControl"));

        // Raising the player to a height of 3 switches the minimap to floor 1, and the full map's
        // image follows.
        Player.position = new Vector3(3f, 3f, -2f);
        Run("wait 0.1");
        Assert.True(Active("MinimapFloor1"));
        Assert.False(Active("MinimapFloor0"));
        Run("click MapButton UIManager.ShowMap");
        Assert.Equal("MinimapFloor1", Find<Image>("MapImage").sprite.name);
    }
}

public class DoorTests : LevelPlay {
    [Fact]
    public void DoorButtonSwingsAnIdleDoorAndHumansOnlyOpenDoors() {
        Start(1);
        var humans = Humans.allHumans.ToArray();
        Aside(humans);
        var leaf = Find<FridayDoor>("FrontDoorLeaf1");
        // At the front door the button shows, and one click swings the leaf to 90° with sound
        // within 1 s.
        Run("goto FrontDoor", "wait 0.1");
        Assert.True(Active("DoorButton"));
        Run("click DoorButton UIManager.DoorInteract");
        Assert.True(leaf.GetComponent<AudioSource>().isPlaying);
        Run("wait 1");
        Assert.True(leaf.isOpened && !leaf.inProcess);
        Assert.Equal(90f, leaf.transform.localRotation.eulerAngles.y, 1);

        // A second click starts closing the door. Leaving and coming back shows no button while
        // the leaf swings shut, and after 1 s it rests at 0°.
        Run("click DoorButton UIManager.DoorInteract", "wait 0.2");
        Player.position = new Vector3(0f, 0f, -100f);
        Run("wait 0.1");
        Assert.False(Active("DoorButton"));
        Run("goto FrontDoor", "wait 0.1");
        Assert.False(Active("DoorButton"));
        Run("wait 1");
        Assert.False(leaf.isOpened || leaf.inProcess);
        Assert.Equal(0f, leaf.transform.localRotation.eulerAngles.y, 1);

        var kitchen = Host.Find("KitchenDoor").transform;
        var leaves = kitchen.GetComponentsInChildren<FridayDoor>();
        // A human at the kitchen door opens both leaves within 1.2 s, turning them opposite ways
        // to 90° and 270°. Leaving and coming back leaves them open, since humans only ever open
        // doors.
        humans[0].transform.position = kitchen.position;
        Run("wait 1.2");
        Assert.All(leaves, l => Assert.True(l.isOpened && !l.inProcess));
        Assert.Equal(90f, leaves[0].transform.localRotation.eulerAngles.y, 1);
        Assert.Equal(270f, leaves[1].transform.localRotation.eulerAngles.y, 1);
        humans[0].transform.position += new Vector3(0f, 0f, 100f);
        Run("wait 0.1");
        humans[0].transform.position = kitchen.position;
        Run("wait 0.1");
        Assert.All(leaves, l => Assert.True(l.isOpened && !l.inProcess));
    }
}

public class CheatTests : LevelPlay {
    [Fact]
    public void CheatsHitUnwoundedHumansFirstUpToTheShakeCapAndAddAMinute() {
        Start(1);
        Aside();
        // The cheat panel stays hidden, yet clicking its buttons by name still works.
        Assert.False(Active("Cheats"));
        // Five hits on five humans wound each one once before any is killed. The sixth hit kills
        // exactly one.
        for (int i = 0; i < 5; i++) Run("click CheatHit InGameCheat.HitRandom", "wait 0.1");
        Assert.All(Humans.allHumans, h => Assert.True(h.isWounded));
        Assert.All(Humans.allHumans, h => Assert.Equal(0, Anim(h).GetInteger("Killed")));
        Run("click CheatHit InGameCheat.HitRandom", "wait 0.1");
        Assert.Single(Humans.allHumans, h => h.GetComponent<FridayHumanAudio>().playedDeath);
        // The peak shake read here is 0.03, three times the single-wound shake that AttackTests
        // reads.
        Assert.InRange(Shake(), 0.0299f, 0.0301f);

        // Adding a minute before the timer starts makes level 1's 02:00 read 03:00.
        Run("click CheatMinute InGameCheat.AddOneMinute");
        Find<GameManager>("GameManager").runTimer = true;
        Run("wait 0.1");
        Assert.Equal("03:00", Label("Timer"));
    }
}
