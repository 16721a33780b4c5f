using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The monster game beside the humans' house (east of it, around x 50): three floors at y 0, 4 and 8, index 0
/// lowest, each with a corridor along z 0 and rooms north of it behind doors, a hideout, key spots, a lamp, a
/// floor trigger and its monster; the girl on floor 1; the completion triggers behind the floor doors and the
/// game door. The player starts in the operating room on floor 2. Key paths count the doors from there.
/// </summary>
public static class MonsterParts {
    const float X = 50f;

    public static void Build(Transform prefabs) {
        var game = Make.Obj("MonsterGame");
        var doors = game.AddComponent<DoorsManager>();
        var keys = game.AddComponent<KeysManager>();
        var hideouts = game.AddComponent<HideoutManager>();
        var floors = game.AddComponent<FloorsManager>();
        var monsters = game.AddComponent<MonstersManager>();
        keys.normalKeyPrefabs = new[] { Make.Obj("NormalKey", prefabs) };
        keys.cardKeyPrefab = Make.Obj("CardKey", prefabs);
        keys.key_pickup = Make.Clip("KeyPickup");
        var lampOn = new Material("LampOn");
        var lampOff = new Material("LampOff");
        var f = new[] { Floor(0, lampOn, lampOff), Floor(1, lampOn, lampOff), Floor(2, lampOn, lampOff) };
        floors.floors = new[] { f[0].gameObject, f[1].gameObject, f[2].gameObject };
        doors.floor0 = keys.floor0 = f[0];
        doors.floor1 = keys.floor1 = f[1];
        doors.floor2 = keys.floor2 = f[2];
        hideouts.floor0 = Make.Obj("Hideouts0", f[0]).transform;
        hideouts.floor1 = Make.Obj("Hideouts1", f[1]).transform;
        hideouts.floor2 = Make.Obj("Hideouts2", f[2]).transform;

        Make.Obj("OperatingRoom", f[2], -10f, 0f, 0f);
        var door2A = Door("Door2A", f[2], -6f, 3f);
        var door2B = Door("Door2B", f[2], -6f, 9f);
        var floor2Door = Door("Floor2Door", f[2], 6f, 3f);
        floor2Door.floorDoor = true;
        Key("Key2A", f[2], -6f, 6f, door2A);
        Key("Key2B", f[2], -6f, 12f, door2A, door2B);
        Hideout("Hideout2", hideouts.floor2, door2A);
        Spot("Level1Complete", f[2], 6f, 6f, "Level1Complete");
        View("FloorTrigger2", f[2], 6f, 9f, false, true, true);
        var morph = Monster("Morph", f[2], 8f, 0f, 270f, 90f);
        morph.brain.opensDoorWhileChasing = morph.brain.checksEveryOpenRoom = morph.brain.closesDoorWhileExitingRoom = true;
        morph.brain.chanceToOpenDoorWhilePatroling = 0.5f;
        WakeUp("WakeUp2", f[2], 0f, 0f, morph);

        var door1A = Door("Door1A", f[1], -6f, 3f);
        var door1B = Door("Door1B", f[1], -6f, 9f);
        var door1C = Door("Door1C", f[1], -6f, 15f);
        var floor1Door = Door("Floor1Door", f[1], 6f, 12f);
        floor1Door.floorDoor = true;
        Door("GameDoor", f[1], 0f, 3f).gameDoor = true;
        Key("Key1A", f[1], -6f, 6f, floor2Door, door1A);
        Key("Key1B", f[1], -6f, 18f, floor2Door, door1A, door1B, door1C);
        Hideout("Hideout1", hideouts.floor1, door1A);
        Spot("Level2Complete", f[1], 6f, 15f, "Level2Complete");
        Spot("Level3Complete", f[1], 0f, 6f, "Level3Complete");
        View("FloorTrigger1", f[1], 6f, 9f, true, true, false);
        var nurse = Monster("Nurse", f[1], -8f, 0f, 90f, 270f);
        nurse.brain.iAmNurse = nurse.brain.opensDoorWhileChasing = nurse.brain.closesDoorWhilePassingBy = true;
        WakeUp("WakeUp1", f[1], 2f, 0f, nurse);
        var girl = Make.Obj<GirlGreetSpecial>("Girl", f[1], 10f, 0f, 6f);
        Make.Sound(girl.gameObject, Make.Clip("GirlLaugh", 2f));
        WakeUp("GirlWakeUp", f[1], 6f, 6f, girl);

        var door0A = Door("Door0A", f[0], -6f, 3f);
        var door0B = Door("Door0B", f[0], -6f, 9f);
        Key("Key0A", f[0], -6f, 6f, floor2Door, floor1Door, door0A);
        Key("Key0B", f[0], -6f, 12f, floor2Door, floor1Door, door0A, door0B);
        Hideout("Hideout0", hideouts.floor0, door0A);
        View("FloorTrigger0", f[0], 6f, 15f, true, false, false);
        var brute = Monster("Brute", f[0], 6f, 0f, 0f, 180f);
        brute.brain.fakesOpeningTheDoor = brute.brain.closesDoorWhileExitingRoom = true;
        WakeUp("WakeUp0", f[0], 6f, 9f, brute);

        monsters.floor0 = new[] { brute };
        monsters.floor1 = new[] { nurse };
        monsters.floor2 = new[] { morph };
    }

    /// <summary>A floor: its ground (a renderer and a slab that stops eyes from seeing through) and its lamp.</summary>
    static Transform Floor(int n, Material on, Material off) {
        var floor = Make.Obj<Renderer>("Floor" + n, null, X, 4f * n, 0f);
        Make.Box(floor.gameObject, 24f, 0.2f, 26f, false).center = new Vector3(0f, -0.1f, 8f);
        var lamp = Make.Obj<LampLight>("Lamp" + n, floor.transform, 0f, 3f, 0f);
        lamp.targetLight = lamp.gameObject.AddComponent<Light>();
        lamp.lampRenderer = lamp.gameObject.AddComponent<Renderer>();
        lamp.lampOn = on;
        lamp.lampOff = off;
        return floor.transform;
    }

    /// <summary>A trigger with a tag, on the floor at x, z.</summary>
    static GameObject Spot(string name, Transform floor, float x, float z, string tag) {
        var spot = Make.Obj(name, floor, x, 0f, z);
        spot.tag = tag;
        Make.Box(spot, 2f, 2.5f, 2f, true);
        return spot;
    }

    /// <summary>A one-leaf door into the room north of it, with its DoorOut (corridor side) and DoorIn triggers.</summary>
    static DoorScript Door(string name, Transform floor, float x, float z) {
        var door = LevelScene.Door(name, floor, x, 0f, z, 1);
        foreach (var side in new[] { "In", "Out" }) {
            var trigger = Make.Obj(name + side, door.transform, 0f, 0f, side == "In" ? 0.5f : -0.5f);
            trigger.tag = "Door" + side;
            Make.Box(trigger, 1.6f, 2f, 0.6f, true);
        }
        return door;
    }

    static void Key(string name, Transform floor, float x, float z, params DoorScript[] path) {
        Spot(name, floor, x, z, "Key").AddComponent<KeyScript>().pathFromOperatingRoom = path;
    }

    /// <summary>A wardrobe at x -3, z 6 in the room behind roomDoor: in through its door, out to the left or right.</summary>
    static void Hideout(string name, Transform holder, DoorScript roomDoor) {
        var hideout = Spot(name, holder, -3f, 6f, "Hideout").AddComponent<HideoutScript>();
        hideout.nearestDoor = roomDoor;
        var door = Make.Obj(name + "Door", hideout.transform, 0f, 1f, -0.5f).transform;
        hideout.routeIn = Route(name + "In", hideout.transform, door, 0f, -1f, 0f, 0f, 0.5f);
        hideout.routeOut = Route(name + "Out", hideout.transform, door, 0f, 0.5f, 180f, -1.5f, -1.5f);
        hideout.routeOutAlt = Route(name + "Alt", hideout.transform, door, 0f, 0.5f, 180f, 1.5f, -1.5f);
    }

    /// <summary>Two steps at eye height: the first opens the wardrobe door, the second ends facing out and shuts it.</summary>
    static Transform Route(string name, Transform hideout, Transform door, float x1, float z1, float yaw1, float x2, float z2) {
        var route = Make.Obj(name, hideout).transform;
        for (int i = 1; i <= 2; i++) {
            var point = Make.Obj<HideoutPoint>(name + i, route, i == 1 ? x1 : x2, 1.6f, i == 1 ? z1 : z2);
            point.transform.localRotation = Quaternion.Euler(0f, i == 1 ? yaw1 : 180f, 0f);
            point.timeToPos = 0.5f;
            point.hasCorrespondingDoor = true;
            point.correspondingDoor = door;
            point.isOpening = i == 1;
            point.isPositiveTurn = true;
            point.limitOpenRotation = 90f;
        }
        return route;
    }

    static void View(string name, Transform floor, float x, float z, bool floor0, bool floor1, bool floor2) {
        var view = Spot(name, floor, x, z, "Floor").AddComponent<FloorTrigger>();
        view.floor0 = floor0;
        view.floor1 = floor1;
        view.floor2 = floor2;
    }

    static void WakeUp(string name, Transform floor, float x, float z, Triggerable woken) {
        Spot(name, floor, x, z, "MonsterWakeUp").AddComponent<MonsterWakeUp>().correspondents = new[] { woken };
    }

    /// <summary>A monster facing yaw, left inactive for MonstersManager; its greet turns the player to playerYaw.</summary>
    static MonsterGreet Monster(string name, Transform floor, float x, float z, float yaw, float playerYaw) {
        var monster = Make.Obj(name, floor, x, 0f, z);
        monster.transform.localRotation = Quaternion.Euler(0f, yaw, 0f);
        monster.AddComponent<NavMeshAgent>();
        monster.AddComponent<Animator>();
        var audio = monster.AddComponent<MonsterAudio>();
        audio.footstep = Make.Sound(monster);
        audio.mouth = Make.Sound(monster);
        audio.footstepsNormal = new[] { Make.Clip("MonsterStep1", 0.3f), Make.Clip("MonsterStep2", 0.3f) };
        audio.moanSound = Make.Clip("Moan", 2f);
        monster.AddComponent<MonsterClips>();
        var eyes = Make.Obj<Camera>(name + "Eyes", monster.transform, 0f, 1.6f, 0f);
        eyes.enabled = false;
        eyes.farClipPlane = 15f;
        eyes.gameObject.AddComponent<MonsterVision>();
        Make.Box(Make.Obj<MonsterTriggers>(name + "Triggers", monster.transform, 0f, 1f, 0f).gameObject, 0.2f, 2f, 0.2f, true);

        var brain = monster.AddComponent<MonsterMind>();
        brain.enabled = false;
        brain.myMainFloor = (int)(floor.position.y / 4f);
        brain.patrolSpeed = 1f;
        brain.chaseSpeed = 2f;
        brain.checkPlayerWhileChasingPeriod = 1f;
        brain.newRouteSwitchPeriod = 15f;
        brain.chanceToRevealHidingPlayer = 1f;
        brain.maxPlayerHidingTime = 5f;
        brain.timeToOpenDoorWhileChasing = 1f;
        brain.noticeSoundDistance = 8f;

        var greet = monster.AddComponent<MonsterGreet>();
        greet.enabled = false;
        greet.brain = brain;
        greet.zoomerCam = Make.Obj<Camera>(name + "Zoom", monster.transform, 0f, 1.6f, 3f);
        greet.zoomerCam.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        greet.zoomerCam.gameObject.SetActive(false);
        greet.minFOV = 30f;
        greet.playerEndRotationY = playerYaw;
        monster.SetActive(false);
        return greet;
    }
}

/// <summary>
/// The host's part of the monsters' clips: a greet turn ends back in idle after its length, and walking sends a
/// step every half cycle, as the clips' events would.
/// </summary>
public class MonsterClips : MonoBehaviour {
    const float greetLength = 2f;
    Animator anim;
    float greetTime, stepTimer;

    void Awake() {
        anim = GetComponent<Animator>();
    }

    void Update() {
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("idle")) greetTime = 0f;
        else if ((greetTime += Time.deltaTime) >= greetLength) anim.Play("idle");
        if (anim.GetBool("Walking")) {
            stepTimer -= Time.deltaTime * anim.speed;
            if (stepTimer <= 0f) {
                stepTimer = 0.5f;
                gameObject.SendMessage("PlayFootStep");
            }
        }
    }
}
