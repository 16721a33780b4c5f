/*
 * Assembles the level scene in code: Build makes an inactive Prefabs holder for every template,
 * creates the GameManager and UIManager, then builds the player, the canvas, the humans and doors,
 * and the loader. Each step wires a component's public fields straight to the objects made beside
 * it. Interface writes its labels and panels into the UIManager and GameManager it is handed, and
 * Loading later reads ui.inGameUI, so Interface must run first. Weapon objects are made from
 * MenuScene.WeaponNames, which keeps their order the same as the menu's weapon shop. The host runs
 * a builder with lifecycle messages held back, so every field is set before any Awake reads it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Scene 1, the game level: the managers, the player, the UI, the humans and their doors, built in the order
/// their Awake needs. Art is blank: sprites, materials and clips are placeholders.
/// </summary>
public static class LevelScene {
    /// <summary>
    /// The player root stands at (0, 0, -12), farther south than every spawn, phone, interest and
    /// door made in Humans, whose z values run from -8 to 12.
    /// </summary>
    public const float PlayerZ = -12f;

    public static void Build() {
        // Templates hang under this holder. Once it is inactive, Host.Sync never wakes anything
        // below it, yet each template keeps its own activeSelf true, so a clone placed outside the
        // holder lands active and wakes at once.
        var prefabs = Make.Obj("Prefabs");
        prefabs.SetActive(false);
        // These two must exist before Interface, which writes their fields.
        var game = Make.Obj<GameManager>("GameManager");
        var ui = Make.Obj<UIManager>("UI");
        Player(prefabs.transform);
        Interface(ui, game, prefabs.transform);
        Humans(prefabs.transform);
        // Must follow Interface: it takes the parent of ui.inGameUI, which is null until Interface
        // has set it.
        Loading(prefabs.transform, ui);
        MonsterParts.Build(prefabs.transform);
        TestScreen.AddToLevel();
    }

    static void Player(Transform prefabs) {
        var player = Make.Obj("Player", null, 0f, 0f, PlayerZ);
        // Program.GoTo finds the player by this tag, so the root must carry it; the body below is
        // tagged too.
        player.tag = "Player";
        player.AddComponent<NavMeshAgent>();
        player.AddComponent<MouseLook>();
        player.AddComponent<NavMeshObstacle>().enabled = false;
        player.AddComponent<AudioReverbZone>().enabled = false;
        var boosters = player.AddComponent<PlayerBoosters>();
        // One chained assignment gives all four boosters a 10 second maximum.
        boosters.speedUp_timer_max = boosters.invisible_timer_max = boosters.silent_timer_max = boosters.invincible_timer_max = 10f;
        // Lifted by 1 and scaled to (0.6, 2, 0.6), the body is two units tall and stands on the
        // root's origin.
        var body = Make.Obj<Renderer>("PlayerBody", player.transform, 0f, 1f, 0f);
        body.transform.localScale = new Vector3(0.6f, 2f, 0.6f);
        body.tag = "Player";
        body.gameObject.AddComponent<BoxCollider>();
        var triggers = Make.Obj<PlayerTriggers>("PlayerTriggers", player.transform, 0f, 1f, 0f);
        // A trigger slightly thinner and shorter than the body, 0.5 by 1.8 by 0.5.
        Make.Box(triggers.gameObject, 0.5f, 1.8f, 0.5f, true);

        // The head sits at eye height 1.6. Both cameras below it inherit its turns, which is why
        // PlayerMovement is handed this transform.
        var head = Make.Obj<Rigidbody>("Head", player.transform, 0f, 1.6f, 0f);
        head.isKinematic = true;
        head.useGravity = false;
        // The head's box is made but disabled, so it takes part in no trigger test; Host.Frame
        // passes on only enabled colliders.
        Make.Box(head.gameObject, 0.3f, 0.3f, 0.3f, false).enabled = false;
        var movement = player.AddComponent<PlayerMovement>();
        movement.head = head.transform;

        var cam = Make.Obj<Camera>("MainCamera", head.transform);
        cam.tag = "MainCamera";
        // Starts disabled; the same component is handed to PlayerAudio as mainCameraEffect further
        // down.
        var grayscale = cam.gameObject.AddComponent<Grayscale>();
        grayscale.enabled = false;
        var weapons = cam.gameObject.AddComponent<PlayerWeapons>();
        weapons.shakeTime = 0.5f;
        weapons.minShaking = 0.005f;
        weapons.maxShaking = 0.03f;
        weapons.incShakingForStab = 0.005f;
        // Children of the camera follow the view, so every weapon is parented here under the
        // "PlayerHead" tag.
        var holder = Make.Obj("Weapons", cam.transform);
        holder.tag = "PlayerHead";
        // One weapon per name in MenuScene.WeaponNames. Index i here is the same weapon as index i
        // in the shop's names, five in all.
        weapons.allWeapons = MenuScene.WeaponNames.Select(n => Weapon(n, holder.transform)).ToArray();
        // Made under the inactive holder, so both blood objects are templates, not live objects.
        weapons.bloodEffects = new[] { Make.Obj("Blood1", prefabs), Make.Obj("Blood2", prefabs) };

        var audio = player.AddComponent<PlayerAudio>();
        audio.hunterCamera = Make.Obj<Camera>("HunterCamera", head.transform).gameObject;
        // A second camera on the head, switched off from the start.
        audio.hunterCamera.SetActive(false);
        audio.mainCameraEffect = grayscale;
        // Each call makes a child of the player named n, with an AudioSource holding a one-second
        // clip of the same name.
        System.Func<string, AudioSource> sound = n => Make.Sound(Make.Obj(n, player.transform), Make.Clip(n, 1f));
        audio.weaponSource = sound("WeaponSound");
        audio.wearSuit = sound("SuitSound");
        audio.hideout = sound("HideoutSound");
        audio.footLeft = sound("FootLeft");
        audio.footRight = sound("FootRight");
        // Plain clips, not sources: the two footstep sounds last 0.3 s each.
        audio.footstepsNormal = new[] { Make.Clip("Step1", 0.3f), Make.Clip("Step2", 0.3f) };
        audio.gameOverSounds = sound("GameOverSounds");
        audio.gameOver1 = Make.Clip("GameOver1", 1f);
        audio.gameOver2 = Make.Clip("GameOver2", 2f);
        audio.levelComplete = Make.Clip("LevelComplete", 2f);
        audio.gameComplete = Make.Clip("GameComplete", 3f);
        // The order is speed, invisible, silent, invincible, the same order as the four booster
        // images made in Interface.
        audio.boosterAudios = new[] { sound("BoosterSpeedSound"), sound("BoosterInvisibleSound"), sound("BoosterSilentSound"), sound("BoosterInvincibleSound") };
        audio.boosterEnd = sound("BoosterEndSound");
        audio.hardBreathe = sound("HardBreathe");
        audio.holdBreathe = sound("HoldBreathe");
        audio.music = sound("Music");
        audio.heartbeat = sound("Heartbeat");
        // The heartbeat is the only source set to loop.
        audio.heartbeat.loop = true;
        audio.gameOverSequence = new[] { sound("GameOverFade"), sound("GameOverShotsSound"), sound("GameOverFadeOut") };
    }

    static GameObject Weapon(string name, Transform holder) {
        // Weapons sit 0.3 right, 0.3 below and 0.5 ahead of the camera.
        var weapon = Make.Obj(name, holder, 0.3f, -0.3f, 0.5f);
        weapon.AddComponent<Rigidbody>().isKinematic = true;
        Make.Obj(name + "Blood", weapon.transform, 0f, 0f, 0.8f);
        var blade = Make.Obj(name + "Blade", weapon.transform, 0f, 0f, 0.5f);
        // The blade's trigger is 2 by 2 by 3, much larger than the weapon's placement offsets.
        Make.Box(blade, 2f, 2f, 3f, true);
        // Each weapon gets two WeaponTrajectory components, Swing and Stab. They share the same
        // three-fragment shape and differ only in moveName and clip names.
        foreach (var move in new[] { "Swing", "Stab" }) {
            var trajectory = weapon.AddComponent<WeaponTrajectory>();
            trajectory.moveName = move;
            trajectory.totalLengthSec = 0.6f;
            // The fragments' y deltas (0.1, -0.2, 0.1), z deltas (-0.1, 0.4, -0.3) and pitches
            // (-30, 60, -30) each sum to zero. Only the middle fragment, of weight 2 out of a
            // total of 5, is marked as the hit part.
            trajectory.orderList = new[] {
                Fragment(0f, 0.1f, -0.1f, -30f, 1, false, Make.Clip(move + "Up", 0.2f)),
                Fragment(0f, -0.2f, 0.4f, 60f, 2, true, Make.Clip(move + "Hit", 0.3f)),
                Fragment(0f, 0.1f, -0.3f, -30f, 2, false, null)
            };
        }
        return weapon;
    }

    /// <summary>
    /// Rotation is pitch only: the y and z angles of every fragment are zero.
    /// </summary>
    static WeaponTrajectory.TrajFragment Fragment(float x, float y, float z, float pitch, int weight, bool hit, AudioClip clip) {
        return new WeaponTrajectory.TrajFragment {
            deltaPos = new Vector3(x, y, z), deltaRotEuler = new Vector3(pitch, 0f, 0f), partWeight = weight, isHitPart = hit, audioEffect = clip
        };
    }

    static void Interface(UIManager ui, GameManager game, Transform prefabs) {
        // Make.Ui gives the canvas a RectTransform; the HUD, mobile controls and every overlay
        // hang under it.
        var canvas = Make.Ui("GameCanvas", null).transform;
        ui.inGameUI = Make.Ui("InGameUI", canvas);
        var hud = ui.inGameUI.transform;
        Make.Btn("PauseButton", hud);
        Make.Btn("MapButton", hud);
        ui.timerBack = Make.Ui("TimerBack", hud);
        // The reveal button starts hidden, and the UIManager keeps its GameObject rather than the
        // Button.
        ui.revealBtn = Make.Btn("RevealButton", hud, false).gameObject;
        // This HUD gold label is also the first entry of game.totalMoneys further down.
        var gold = Make.Label("Gold", hud);

        var minimap = Make.Ui<MinimapManager>("Minimap", hud);
        minimap.bottomYFloor1 = 2.5f;
        // Both floors come from MinimapFloor, each at 10 pixels per metre.
        minimap.mmFloor0 = MinimapFloor("MinimapFloor0", minimap.transform);
        minimap.mmFloor1 = MinimapFloor("MinimapFloor1", minimap.transform);
        Make.Ui<RotateAsPlayer2D>("MinimapArrow", minimap.transform);
        ui.noicePulsarPlace = Make.Ui("NoisePulses", minimap.transform).transform;
        // The pulse template is made under the inactive Prefabs holder; live pulses are meant to
        // go under NoisePulses, inside the minimap.
        var pulse = Make.Ui<Image>("NoisePulse", prefabs);
        pulse.gameObject.AddComponent<ClipEnd>().length = 1f;
        ui.noicePulsarPrefab = pulse.gameObject;

        ui.breatheBar = Make.Ui<OxygenBarScript>("BreathBar", hud);
        // The Image is added after OxygenBarScript. Messages are held until the builder returns,
        // so the script's Awake still finds it.
        ui.breatheBar.gameObject.AddComponent<Image>();
        var boosters = Make.Ui<UIBoosters>("Boosters", hud);
        boosters.boosterEffect = Make.Ui("BoosterEffect", boosters.transform);
        boosters.speedUp = Make.Ui<Image>("BoosterSpeed", boosters.transform);
        boosters.invisible = Make.Ui<Image>("BoosterInvisible", boosters.transform);
        boosters.silent = Make.Ui<Image>("BoosterSilent", boosters.transform);
        boosters.invincible = Make.Ui<Image>("BoosterInvincible", boosters.transform);

        ui.mobileControl = Make.Ui("MobileControl", canvas);
        var controls = ui.mobileControl.transform;
        ui.runButton = Make.Btn("RunButton", controls).gameObject;
        ui.textRunButton = Make.Label("RunLabel", ui.runButton.transform, "RUN");
        ui.crouchButton = Make.Btn("CrouchButton", controls).gameObject;
        // Buttons made with false start hidden: uncrouch, door, hide and pick.
        ui.unCrouchButton = Make.Btn("UnCrouchButton", controls, false).gameObject;
        ui.attackBtn = Make.Btn("AttackButton", controls).gameObject;
        ui.doorBtn = Make.Btn("DoorButton", controls, false).gameObject;
        ui.hideBtn = Make.Btn("HideButton", controls, false).gameObject;
        ui.pickBtn = Make.Btn("PickButton", controls, false).gameObject;
        ui.hunterButton = Make.Btn("HunterButton", controls).gameObject;

        ui.policeFlares = Make.Ui("PoliceFlares", canvas, false);
        ui.mapView = Make.Ui("Map", canvas, false);
        // The map view is inactive, and Sync only wakes active objects, so MapManager gets no
        // Awake until the map is first shown.
        var map = ui.mapView.AddComponent<MapManager>();
        map.mmManager = minimap;
        map.mapImage = Make.Ui<Image>("MapImage", ui.mapView.transform);
        // The cast holds because Make.Ui always creates its object with a RectTransform.
        map.mapPlayer = (RectTransform)Make.Ui("MapPlayer", ui.mapView.transform).transform;
        Make.Btn("MapClose", ui.mapView.transform);

        ui.darkPanel = Make.Ui("DarkPanel", canvas, false);
        ui.darkPanel.AddComponent<Image>();
        ui.darkPanel.AddComponent<DarkPanel>().timeToDarken = 2f;
        ui.initGameOver = Make.Ui("GameOverShots", canvas, false);
        ui.trueGameOver = Make.Ui("GameOver", canvas, false);
        Make.Btn("GameOverRestart", ui.trueGameOver.transform);
        Make.Btn("GameOverMenu", ui.trueGameOver.transform);
        ui.levelEnd = Make.Ui("LevelEnd", canvas, false);
        game.levelRewardText = Make.Label("LevelReward", ui.levelEnd.transform);
        game.noCopsBonusText = Make.Label("NoCopsBonus", ui.levelEnd.transform);
        game.incomeMoneys = new[] { Make.Label("LevelIncome", ui.levelEnd.transform) };
        // Two money labels, the HUD gold and the level end gold, so both show the same total.
        game.totalMoneys = new[] { gold, Make.Label("LevelEndGold", ui.levelEnd.transform) };
        Make.Btn("LevelEndMenu", ui.levelEnd.transform);
        Make.Btn("LevelEndShop", ui.levelEnd.transform);
        ui.pause = Make.Ui("Pause", canvas, false);
        // No handler is attached. A click reaches its target through Program.Click, which looks
        // the component up by type name in the button's parents or the scene.
        foreach (var b in new[] { "Resume", "PauseMenu", "PauseShop", "PauseRestart" }) Make.Btn(b, ui.pause.transform);
        ui.loading = Make.Ui("Leaving", canvas, false);

        game.timers = new[] { Make.Label("Timer", ui.timerBack.transform) };
        // Each message is a hidden label with a TimedMessage. Only the unlocked message is short.
        game.timedMessage = Message("PoliceMessage", canvas, "THE POLICE ARE COMING", false);
        game.msgDoorLocked = Message("DoorLockedMessage", canvas, "LOCKED", false);
        game.msgDoorUnlocked = Message("DoorUnlockedMessage", canvas, "UNLOCKED", true);

        var tutorials = Make.Ui<TutorialManager>("Tutorials", canvas);
        // Every popup is built hidden, named n + "Tutorial", with a close button named n + "Close"
        // inside it.
        System.Func<string, GameObject> popup = n => {
            var p = Make.Ui(n + "Tutorial", tutorials.transform, false);
            Make.Btn(n + "Close", p.transform);
            return p;
        };
        tutorials.tStartGame = popup("StartGame");
        tutorials.tBlueKey = popup("BlueKey");
        tutorials.tSpaceSuit = popup("SpaceSuit");
        tutorials.tRedKey = popup("RedKey");
        tutorials.tFinalKey = popup("FinalKey");
        tutorials.tNoStorageKey = popup("NoStorageKey");
        tutorials.tNoFinalKey = popup("NoFinalKey");
        tutorials.tNoSpaceSuit = popup("NoSpaceSuit");
        tutorials.tNoAnything = popup("NoAnything");
        tutorials.tSuccess = popup("Success");
        tutorials.tFail = popup("Fail");
        tutorials.tMonsterInfo = popup("MonsterInfo");
        tutorials.tDoorLocked = popup("DoorLocked");
        tutorials.tFoundKey = popup("FoundKey");
        tutorials.tFoundHideout = popup("FoundHideout");

        var cheats = Make.Ui<InGameCheat>("Cheats", canvas);
        Make.Btn("CheatHit", cheats.transform);
        Make.Btn("CheatMinute", cheats.transform);
        // The ad loader sits at the scene root, but its panel is placed under the canvas and
        // starts active.
        var ads = Make.Obj<LANRIDORLoading>("AdLoading");
        ads.loadingPanel = Make.Ui("AdLoadingPanel", canvas);
    }

    static GameObject MinimapFloor(string name, Transform minimap) {
        var floor = Make.Ui<MinimapScript>(name, minimap);
        floor.pxForUnityMeter = 10f;
        // Each floor gets its own sprite named after the floor.
        floor.gameObject.AddComponent<Image>().sprite = new Sprite(name);
        return floor.gameObject;
    }

    static GameObject Message(string name, Transform parent, string text, bool isShort) {
        var label = Make.Label(name, parent, text);
        label.gameObject.AddComponent<TimedMessage>().isShortTime = isShort;
        // The label is deactivated while building is still on, so neither OnEnable nor OnDisable
        // runs here.
        label.gameObject.SetActive(false);
        return label.gameObject;
    }

    /// <summary>Spawns, phones and points of interest, three kinds of human, and the doors they walk through.</summary>
    static void Humans(Transform prefabs) {
        var manager = Make.Obj<FridayHumanManager>("Humans");
        // Points reads flat x, z pairs: these 16 numbers give Spawn1 at (-12, 0, 10) through
        // Spawn8 at (0, 0, 4).
        manager.parentSpawns = Points("Spawn", new[] { -12f, 10f, -6f, 12f, 0f, 12f, 6f, 12f, 12f, 10f, -12f, 2f, 12f, 2f, 0f, 4f });
        manager.parentPhones = Points("Phone", new[] { -14f, -2f, 14f, -2f });
        manager.parentInterests = Points("Interest", new[] { -10f, -8f, 10f, -8f, 0f, 0f });
        manager.huntMaterial = new Material("Hunt");
        // Three templates under the inactive holder; only the Athlete's audio is marked female.
        manager.humanPrefabs = new[] {
            Human("Sucker", HumanStereotype.Sucker, false, prefabs),
            Human("Bro", HumanStereotype.Bro, false, prefabs),
            Human("Athlete", HumanStereotype.Athlete, true, prefabs)
        };

        var doors = Make.Obj<FridayDoorsManager>("HouseDoors");
        doors.doorOpen = Make.Clip("DoorOpen", 0.8f);
        doors.doorClose = Make.Clip("DoorClose", 0.8f);
        // FrontDoor gets one leaf at (-8, 0, -4); KitchenDoor gets two at (8, 0, -4).
        Door("FrontDoor", doors.transform, -8f, 0f, -4f, 1);
        Door("KitchenDoor", doors.transform, 8f, 0f, -4f, 2);
    }

    static Transform Points(string name, float[] xz) {
        var parent = Make.Obj(name + "s").transform;
        // The loop steps by two and i / 2 + 1 numbers the points from 1: i = 4 gives Spawn3 from
        // xz[4] and xz[5], (0, 12). The array must hold whole pairs, since a lone last value would
        // read past its end.
        for (int i = 0; i < xz.Length; i += 2) Make.Obj(name + (i / 2 + 1), parent, xz[i], 0f, xz[i + 1]);
        return parent;
    }

    static GameObject Human(string name, HumanStereotype stereotype, bool female, Transform prefabs) {
        // The human is made under the inactive Prefabs holder, so it is a template until cloned.
        var human = Make.Obj(name, prefabs);
        human.AddComponent<FridayHumanMind>().stereotype = stereotype;
        human.AddComponent<NavMeshAgent>();
        human.AddComponent<Animator>();
        var audio = human.AddComponent<FridayHumanAudio>();
        audio.isFemale = female;
        audio.screamRadius = 10f;
        // The mouth source sits at head height 1.6; the feet source stays at the root.
        audio.mouth = Make.Sound(Make.Obj(name + "Mouth", human.transform, 0f, 1.6f, 0f));
        audio.footstep = Make.Sound(Make.Obj(name + "Feet", human.transform));
        audio.hardBreathing = Make.Clip("HardBreathing", 2f);
        // Gives a pair of one-second clips, n1 and n2. Every human receives both the male and the
        // female sets; only isFemale differs between them.
        System.Func<string, AudioClip[]> two = n => new[] { Make.Clip(n + "1", 1f), Make.Clip(n + "2", 1f) };
        audio.screamsMale = two("ScreamMale");
        audio.screamsFemale = two("ScreamFemale");
        audio.hurtMale = two("HurtMale");
        audio.hurtFemale = two("HurtFemale");
        audio.deathMale = two("DeathMale");
        audio.deathFemale = two("DeathFemale");
        audio.footsteps = two("HumanStep");
        human.AddComponent<NavMeshObstacle>();
        human.AddComponent<HumanClips>();

        var body = Make.Obj<SkinnedMeshRenderer>(name + "Body", human.transform, 0f, 1f, 0f);
        body.transform.localScale = new Vector3(0.5f, 2f, 0.5f);
        body.material = new Material(name);
        var eyes = Make.Obj<Camera>(name + "Eyes", human.transform, 0f, 1.6f, 0f);
        // The eyes camera is disabled, and its far clip plane is 12 units.
        eyes.enabled = false;
        eyes.farClipPlane = 12f;
        eyes.gameObject.AddComponent<MonsterVision>();
        var trigger = Make.Obj<FridayHumanTrigger>(name + "Trigger", human.transform, 0f, 1f, 0f);
        // The trigger is 0.6 by 2 by 0.6, a little wider than the 0.5 body.
        Make.Box(trigger.gameObject, 0.6f, 2f, 0.6f, true);
        var skeleton = Make.Obj(name + "Skeleton", human.transform);
        skeleton.layer = LayerMask.NameToLayer("HumanBody");
        // The chest box at 1.2 and the head box at 1.7 are solid colliders, not triggers.
        Make.Box(Make.Obj(name + "Chest", skeleton.transform, 0f, 1.2f, 0f), 0.5f, 0.5f, 0.5f, false);
        Make.Box(Make.Obj(name + "Head", skeleton.transform, 0f, 1.7f, 0f), 0.4f, 0.4f, 0.4f, false);
        return human;
    }

    /// <summary>A "Door" trigger with its DoorScript and FridayDoorLogic, and its leaves beside it.</summary>
    public static DoorScript Door(string name, Transform parent, float x, float y, float z, int leaves) {
        var door = Make.Obj<DoorScript>(name, parent, x, y, z);
        door.tag = "Door";
        // The door's trigger, 2 by 2.5 by 2, is what carries the "Door" tag.
        Make.Box(door.gameObject, 2f, 2.5f, 2f, true);
        door.gameObject.AddComponent<FridayDoorLogic>().doorsAmount = leaves;
        for (int i = 0; i < leaves; i++) {
            // The first leaf goes to x -0.5 and any other to 0.5, so two leaves flank the centre.
            // A third leaf would land on the second.
            var leaf = Make.Obj<FridayDoor>(name + "Leaf" + (i + 1), door.transform, i == 0 ? -0.5f : 0.5f, 0f, 0f);
            leaf.maxDelta = 90f;
            // Only the first leaf opens with positive Y rotation, so a double door's leaves swing
            // opposite ways.
            leaf.opensPositiveRotY = i == 0;
            leaf.gameObject.AddComponent<NavMeshObstacle>();
            // Each leaf gets an AudioSource without a clip; the open and close clips are kept on
            // FridayDoorsManager.
            leaf.gameObject.AddComponent<AudioSource>();
        }
        return door;
    }

    /// <summary>The loading panel and a house base whose parts list their furniture, a hundred pieces each: at
    /// fifty a frame the loading lasts more than ten frames, long enough for the "LOADING" dots.</summary>
    static void Loading(Transform prefabs, UIManager ui) {
        var loader = Make.Obj<LoadingManager>("Loader");
        // The panel's parent is the GameCanvas, so the panel is a sibling of the HUD.
        var panel = Make.Ui("LoadingPanel", ui.inGameUI.transform.parent);
        loader.panelLoading = panel;
        loader.txtLoading = Make.Label("LoadingText", panel.transform);
        loader.loadingProgress = Make.Ui<Image>("LoadingBar", panel.transform);
        var chair = Make.Obj("Chair", prefabs).transform;
        var table = Make.Obj("Table", prefabs).transform;
        var house = Make.Obj("House", prefabs);
        foreach (var part in new[] { "GroundFloor", "Kitchen", "Bedroom" }) {
            var parts = Make.Obj<ParentManager>(part, house.transform);
            // Every fifth piece is a table: 20 tables and 80 chairs on a 10 by 10 grid. x is i %
            // 10 and z is i / 10 in integer division, so i = 37 is a chair at (7, 0, 3) and i = 45
            // is a table at (5, 0, 4).
            parts.childsInfo = Enumerable.Range(0, 100).Select(i => new ParentManager.ChildInfo {
                prefab = i % 5 == 0 ? table : chair, position = new Vector3(i % 10, 0f, i / 10), rotation = Quaternion.identity, scale = new Vector3(1f, 1f, 1f)
            }).ToArray();
        }
        loader.genericBase = new[] { house };
        var lights = Make.Obj<Light>("HouseLights");
        // The lights start inactive and are listed in activateAfterDone.
        lights.gameObject.SetActive(false);
        loader.activateAfterDone = new[] { lights.gameObject };
    }
}
