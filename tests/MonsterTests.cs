/*
 * Plays the game scene (scene 1) and checks doors, keys, hiding places, monsters, floor display
 * and tutorial pop-ups. Start is the shared entry point: it saves the level and any pop-up flags,
 * loads the scene and closes the opening tutorial, so each test begins with the game running. Flat
 * compares positions on the ground plane only. WakeBehindPlayer places an awake monster that can
 * only notice the player by sound. Many checks wait fixed spans of game time, so the wait lengths
 * are part of what is tested.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MonsterTests : Play {
    /// <summary>Scene 1 on the level, past the start tutorial, with the named pop-ups already seen.</summary>
    void Start(int level, params string[] seen) {
        PlayerPrefs.SetInt("Level", level);
        // Each flag is stored as 1, the same value FlaggedPopUpsShowOnlyOnce expects after a
        // pop-up has been closed, so the listed pop-ups stay shut and don't pause the game.
        foreach (var flag in seen) PlayerPrefs.SetInt(flag, 1);
        Host.Load(1);
        Run("wait 0.1", "click StartGameClose TutorialManager.Hide");
    }

    static Vector3 At(string name) { return Host.Find(name).transform.position; }

    /// <summary>
    /// Drops the heights so that points on different levels compare by floor position only; for
    /// example (1,5,0) and (1,0,3) come out 3 apart.
    /// </summary>
    static float Flat(Vector3 a, Vector3 b) { return Vector3.Distance(new Vector3(a.x, 0f, a.z), new Vector3(b.x, 0f, b.z)); }

    [Fact]
    public void KeysArePlacedAndDoorsLockedByLevel() {
        // Each level keeps the previous level's locks and adds more. Level 1 locks two doors on
        // floor 2, level 2 adds floor 1, and level 3 adds floor 0 and GameDoor. Each entry names
        // the key that opens that door.
        var expected = new[] {
            "Door2B:Key2A Floor2Door:Key2B",
            "Door1C:Key1A Floor1Door:Key1B Door2B:Key2A Floor2Door:Key2B",
            "Door0B:Key0A Door1C:Key1A Floor1Door:Key1B GameDoor:Key0B Door2B:Key2A Floor2Door:Key2B"
        };
        for (int level = 1; level <= 3; level++) {
            Start(level);
            var doors = Object.FindObjectsOfType<DoorScript>();
            // The order comes from FindObjectsOfType, so the expected strings list the doors in
            // that order.
            Assert.Equal(expected[level - 1], string.Join(" ", doors.Where(d => d.locked).Select(d => d.name + ":" + d.opensMe.name)));
            Assert.Equal(level == 2, Find<DoorScript>("GameDoor").lockedForever);
            var placed = Object.FindObjectsOfType<KeyScript>().Where(k => k.transform.childCount > 0).ToList();
            // A placed key has a child model, two keys per level. A keys carry the normal model
            // and B keys the card.
            Assert.Equal(2 * level, placed.Count);
            Assert.All(placed, k => Assert.Equal(k.name.EndsWith("A") ? "NormalKey(Clone)" : "CardKey(Clone)", k.transform.GetChild(0).name));
        }
    }

    [Fact]
    public void LockedDoorRefusesUntilItsKeyIsPicked() {
        Start(1);
        var door = Find<DoorScript>("Door2B");
        Run("goto Door2B", "wait 0.1", "click DoorButton UIManager.DoorInteract");
        Assert.True(Host.Find("DoorLockedMessage").activeSelf);
        Assert.True(Host.Find("DoorLockedTutorial").activeSelf);
        Assert.False(door.isOpened);

        // Picking up Key2A hides it. The 3 second wait before returning lets the found-key
        // sequence finish.
        Run("click DoorLockedClose TutorialManager.Hide", "goto Key2A", "wait 0.1", "click PickButton PlayerTriggers.PickUpKey");
        Assert.False(Host.Find("Key2A").activeSelf);
        Run("click FoundKeyClose TutorialManager.Hide", "wait 3", "goto Door2B", "wait 0.1", "click DoorButton UIManager.DoorInteract");
        Assert.True(Host.Find("DoorUnlockedMessage").activeSelf);
        Assert.False(Host.Find("DoorLockedMessage").activeSelf);
        Assert.True(door.isOpened);
    }

    [Fact]
    public void GameDoorStaysShutOnLevel2() {
        Start(2);
        var door = Find<DoorScript>("GameDoor");
        Run("goto GameDoor", "wait 0.1", "click DoorButton UIManager.DoorInteract");
        Assert.True(Host.Find("DoorLockedMessage").activeSelf);
        // BotTrigger also returns false for this door on level 2, and a second later it is still
        // shut, so monsters can't open it either.
        Assert.False(door.BotTrigger(true));
        Run("wait 1");
        Assert.False(door.isOpened);
    }

    [Fact]
    public void HidingMovesThePlayerInAndRevealTakesTheExitFaced() {
        // The tFoundHideout flag suppresses the hideout pop-up, so it can't block the hide button.
        Start(1, "tFoundHideout");
        var player = Host.Find("Player").transform;
        Run("goto Hideout2", "wait 0.1", "click HideButton UIManager.StartHiding", "wait 1.5");
        // Hiding moves the player onto Hideout2In2 and swaps the mobile controls for the reveal
        // button, and timeOfHiding is already counting.
        Assert.True(Flat(player.position, At("Hideout2In2")) < 0.1f);
        Assert.True(Host.Find("RevealButton").activeSelf);
        Assert.False(Host.Find("MobileControl").activeSelf);
        Assert.True(PlayerTriggers.Instance.timeOfHiding > 0.5f);

        // Facing 225 degrees makes Hideout2Out2 the exit taken on reveal.
        player.rotation = Quaternion.Euler(0f, 225f, 0f);
        Run("click RevealButton UIManager.StartRevealing", "wait 1.5");
        Assert.True(Flat(player.position, At("Hideout2Out2")) < 0.1f);
        Assert.True(Host.Find("MobileControl").activeSelf);
        Assert.True(Find<PlayerMovement>("Player").enabled);
    }

    [Fact]
    public void MonstersWakeByLevelGreetThenHuntThePlayer() {
        // Level n wakes n greeting monsters. The loop leaves level 3 loaded for the rest of the
        // test.
        for (int level = 1; level <= 3; level++) {
            Start(level);
            Assert.Equal(level, Object.FindObjectsOfType<MonsterGreet>().Count(g => g.inCharge));
        }
        var morph = Host.Find("Morph");
        var player = Host.Find("Player").transform;
        // Reaching WakeUp2 starts Morph's greeting: the in-game UI hides, the zoom view shows and
        // the idle animation stops.
        Run("goto WakeUp2", "wait 1.2");
        Assert.False(Host.Find("InGameUI").activeSelf);
        Assert.True(Host.Find("MorphZoom").activeSelf);
        Assert.False(morph.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("idle"));
        Run("wait 4");
        Assert.True(Host.Find("MonsterInfoTutorial").activeSelf);
        Assert.True(Host.Find("InGameUI").activeSelf);
        // After the greeting the player is turned to face 90 degrees, and control passes from
        // MonsterGreet to MonsterMind.
        Assert.Equal(90f, player.rotation.eulerAngles.y, 1);
        Assert.True(morph.GetComponent<MonsterMind>().enabled);
        Assert.False(morph.GetComponent<MonsterGreet>().enabled);
        Run("click MonsterInfoClose TutorialManager.Hide", "wait 1");
        Assert.True(morph.GetComponent<AudioSource>().isPlaying);
        Run("wait 4");
        // Within 1 unit the player counts as caught. Three more seconds with no movement show that
        // the monster stays there.
        var caught = morph.transform.position;
        Assert.True(Flat(caught, player.position) < 1f);
        Run("wait 3");
        Assert.Equal(caught, morph.transform.position);
    }

    [Fact]
    public void MonsterHearsThePlayersSteps() {
        Start(1);
        WakeBehindPlayer(-3f);
        // The monster stands 3 units behind the player, facing away, so one second of walking
        // forward can only reach it as sound.
        Run("axis Vertical 1", "wait 1", "axis Vertical 0");
        Assert.Contains("Monster hears your step", Log);
    }

    [Fact]
    public void InvincibleBoosterStopsTheCatch() {
        // The booster needs a stored count. Even after the monster notices a sound and six seconds
        // pass, it must still be more than 1 unit away.
        PlayerPrefs.SetInt("invincible", 1);
        Start(1);
        Run("click BoosterInvincible UIBoosters.OnInvincible");
        var morph = WakeBehindPlayer(3f);
        morph.GetComponent<MonsterMind>().NoticeSound();
        Run("wait 6");
        Assert.True(Flat(morph.transform.position, At("Player")) > 1f);
    }

    /// <summary>Floor 2's monster, awake, dz from the player standing in the operating room.</summary>
    GameObject WakeBehindPlayer(float dz) {
        Run("goto OperatingRoom");
        var morph = Host.Find("Morph");
        morph.transform.position = At("OperatingRoom") + new Vector3(0f, 0f, dz);
        // A negative dz gives 180 degrees and anything else 0, which always turns the monster away
        // from the player; for example, dz 3 puts it 3 units along +z, facing +z.
        morph.transform.rotation = Quaternion.Euler(0f, dz < 0f ? 180f : 0f, 0f);
        // Enabling MonsterMind directly skips the greeting.
        morph.GetComponent<MonsterMind>().enabled = true;
        return morph;
    }

    [Fact]
    public void MonsterClosesTheDoorBehindIt() {
        Start(1);
        var door = Find<DoorScript>("Door2A");
        // The door is opened through the player's trigger first. The monster starts 3 units on the
        // door's -z side and is sent after a sound. After 3 seconds it must be past z 4 with the
        // door shut again.
        door.PlayerTrigger();
        Run("goto Key2A");
        var morph = Host.Find("Morph");
        morph.transform.position = At("Door2A") - new Vector3(0f, 0f, 3f);
        morph.GetComponent<MonsterMind>().enabled = true;
        morph.GetComponent<MonsterMind>().NoticeSound();
        Run("wait 1.5");
        Assert.True(door.isOpened);
        Run("wait 1.5");
        Assert.True(morph.transform.position.z > 4f);
        Assert.False(door.isOpened);
    }

    [Fact]
    public void MonsterFindsAHiddenPlayerPastTheHidingTime() {
        Start(1, "tFoundHideout");
        // After six seconds in hiding, the monster placed on the hideout must stop within a second
        // and then stay still, not walking, for four more.
        Run("goto Hideout2", "wait 0.1", "click HideButton UIManager.StartHiding", "wait 6");
        var morph = Host.Find("Morph");
        morph.transform.position = At("Hideout2");
        morph.GetComponent<MonsterMind>().enabled = true;
        Run("wait 1");
        var found = morph.transform.position;
        Run("wait 4");
        Assert.Equal(found, morph.transform.position);
        Assert.False(morph.GetComponent<Animator>().GetBool("Walking"));
    }

    [Fact]
    public void NurseComesBackToTheHideoutTenSecondsAfterFindingThePlayerThere() {
        // Her ten seconds count only walking frames (300, plus up to a dozen look-up frames), spent on random
        // routes that can end at the hideout too, so each round checks the stops from 300 walked frames to the
        // first one past 315, and four rounds keep a return by chance unlikely (about 1 in 9 a round).
        for (int round = 0; round < 4; round++) {
            // Both flags suppress pop-ups that would otherwise pause the game mid-chase.
            Start(2, "tFoundHideout", "tMonsterInfo");
            var nurse = Host.Find("Nurse").transform;
            var door = Find<DoorScript>("Door1A");
            Run("goto WakeUp1", "wait 0.1");
            // Seen on waking just outside Door1A, then hiding behind it: she runs to that spot and opens the door.
            Host.Find("Player").transform.position = At("Door1A") + new Vector3(0.6f, 0f, -0.85f);
            Run("wait 5.2", "goto Hideout1", "wait 0.1", "click HideButton UIManager.StartHiding", "wait 3");
            // She opens the door to reach the spot, and half a second later it is closed again.
            Assert.True(door.isOpened);
            Run("wait 0.5");
            Assert.False(door.isOpened);
            Run("click RevealButton UIManager.StartRevealing", "wait 1.5", "goto OperatingRoom");
            // walked counts only frames in which she moved. The hideout check runs only on frames
            // when she stands still.
            int walked = 0;
            bool back = false;
            // 1800 steps of 0.03 seconds give her up to 54 seconds.
            for (int frame = 0; frame < 1800; frame++) {
                var last = nurse.position;
                Run("wait 0.03");
                if (nurse.position != last) walked++;
                else if (walked >= 300) {
                    back |= Flat(nurse.position, At("Hideout1")) < 0.01f;
                    if (walked >= 315) break;
                }
            }
            Assert.True(back);
        }
    }

    [Fact]
    public void GirlGreetClosesEveryDoorAfterADelay() {
        Start(1);
        // Collects every door on the three floors, and BotTrigger(true) opens those that accept
        // it.
        var doors = DoorsManager.Instance.doors0.Concat(DoorsManager.Instance.doors1).Concat(DoorsManager.Instance.doors2).ToList();
        var opened = doors.Where(d => d.BotTrigger(true)).ToList();
        Assert.NotEmpty(opened);
        Run("goto GirlWakeUp", "wait 1");
        Assert.All(opened, d => Assert.True(d.isOpened));
        // One second after reaching GirlWakeUp the doors are still open and Girl is silent. By two
        // seconds all doors are shut and her audio plays.
        Assert.False(Find<AudioSource>("Girl").isPlaying);
        Run("wait 1");
        Assert.DoesNotContain(doors, d => d.isOpened);
        Assert.True(Find<AudioSource>("Girl").isPlaying);
    }

    [Fact]
    public void FloorTriggersShowFloorsAndLampsBlink() {
        Start(1);
        // Lists each floor 0 to 2 as renderer enabled / lamp active.
        System.Func<string> shown = () => string.Join(" ", Enumerable.Range(0, 3).Select(n => Find<Renderer>("Floor" + n).enabled + "/" + Host.Find("Lamp" + n).activeSelf));
        Assert.Equal("False/False True/True True/True", shown());
        Run("goto FloorTrigger0", "wait 0.1");
        Assert.Equal("True/True False/False False/False", shown());
        var light = Find<Light>("Lamp0");
        // Polls every 0.1 seconds, for up to 45 seconds, until the blinking lamp's light is on,
        // then checks that it uses the LampOn material.
        for (int i = 0; i < 450 && !light.enabled; i++) Run("wait 0.1");
        Assert.True(light.enabled);
        Assert.Equal("LampOn", Find<Renderer>("Lamp0").material.name);
    }

    [Fact]
    public void FlaggedPopUpsShowOnlyOnce() {
        Start(1);
        foreach (var name in new[] { "MonsterInfo", "DoorLocked", "FoundKey", "FoundHideout", "BlueKey" }) {
            var popup = Host.Find(name + "Tutorial");
            // Each Show pauses the game with timeScale 0, and Hide resumes it with 1 and stores t
            // plus the name as 1. A second Show then stays hidden, except BlueKey, which shows
            // again.
            Run("click Tutorials TutorialManager.Show" + name);
            Assert.True(popup.activeSelf);
            Assert.Equal(0f, Time.timeScale);
            Run("click " + name + "Close TutorialManager.Hide");
            Assert.False(popup.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(1, PlayerPrefs.GetInt("t" + name));
            Run("click Tutorials TutorialManager.Show" + name);
            Assert.Equal(name == "BlueKey", popup.activeSelf);
        }
    }
}
