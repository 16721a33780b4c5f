using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// One monster's behaviour as a loop of relax, patrol, chase and door opening, driven from Update
/// by currentActionTimer, which each state reuses for its own countdown.
/// </summary>
public class MonsterMind : MonoBehaviour {
    public int myMainFloor; //какой этаж по умолчанию (без учета происходящего в игре)?

    public float checkPlayerWhileChasingPeriod, newRouteSwitchPeriod;
    public float patrolSpeed, chaseSpeed;

    [Range(0f, 1f)] public float chanceToRevealHidingPlayer; //шанс, что монстр увидит спрятавшегося игрока, если превышено максимальное время укрытия
    public float maxPlayerHidingTime;

    public bool opensDoorWhileChasing; //открывать дверь во время погони?
    public float timeToOpenDoorWhileChasing;

    [Range(0f, 1f)] public float chanceToOpenDoorWhilePatroling; //шанс, что монстр откроет дверь во время патрулирования, когда дверь закрыта
    public bool checksEveryOpenRoom; //интересоваться открытыми комнатами во время патрулирования?

    public bool closesDoorWhileExitingRoom; //при выходе из комнаты закрывать за со ьой дверь?

    public bool closesDoorWhilePassingBy; //во время патрулирования закрывать двери? Например, побуд подглядеть как за тобой наблюдает дочка.
    public bool fakesOpeningTheDoor; //монстр будет думать: я хоть проверю, может вернусь, может не вернусь

    public float noticeSoundDistance; //дистанция, на которой монстр услышит всплеск

    //говнокод начало: медсестра - копия морфа. Этот скрипт изначально не предназначался для более чем одного монстра
    public bool iAmNurse;
    /// <summary>
    /// Index 0 to 4 match the five states listed; a reset always replaces the whole array with a
    /// new all-false one instead of clearing single flags.
    /// </summary>
    private bool[] nurseStates; //1-заметила игрока; 2-зашла в комнату; 3-проверяет комнату; 4-заметила игрока в ДРУГОЙ комнате; 5-победила профессиональный тригер плагин или баг, медсестра все забыла
    //конец говнокода, начинающегося здесь

    private Transform realHideoutInsideThisRoom;
    private float tenSecondsTimer;
    private const float relaxTime = 2f; //примерное время ожидания перед тем, как идти дальше
    private const float lookUpPeriod = 1f; //примерное время повтора проверки, не заметил ли него игрок

    private const float distanceToCatchPlayer = 1f; //если игрок стоит очень близко, а шаров его нет, это будит подозрения
    private List<Transform> allThePossibleRoutePoints; //один из них будет выбран случайным образом
    private DoorScript particularDoorForNewRoute; //если не null - будет искать новую точку только за этой дверью

    private DoorScript doorWhichJustTriedToOpenWhilePatroling; //в одной комнате монстр пытается открыть дверь всего 1 раз
    private DoorScript openDoorWhichAlreadyInspecting;

    private float currentActionTimer;
    private float constantLookUpTimer;

    private bool canSeePlayer;
    private bool isChasingPlayer, isRelaxing, isOpeningTheDoor;

    private Transform player;
    private Animator anim;
    private NavMeshAgent myAgent;
    private MonsterVision myVision;
    private MonsterTriggers myTriggers;

    private void OnEnable() {
        player = GameObject.FindGameObjectWithTag("Player").transform; //да здравствует синглтонизация, хорошо хоть нужных скриптов немного
        myAgent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        myVision = GetComponentInChildren<MonsterVision>();
        myTriggers = GetComponentInChildren<MonsterTriggers>();

        PlayerAudio.Instance.SubscribeMonsterEars(this);

        if (iAmNurse) { nurseStates = new bool[5]; }

        // On level 3 the route points of all three floors are pooled, otherwise only those of
        // myMainFloor.
        GetAllRoutePoints(GameManager.Instance.gameLevel == 3);
        CheckIfSeePlayer();

        // When the player is already in view, CheckIfSeePlayer has set a chase destination, so a
        // patrol route would overwrite it.
        if (!canSeePlayer) { MakeNewRoute(); }
    }

    private void GetAllRoutePoints(bool isTraversing) {
        allThePossibleRoutePoints = new List<Transform>();

        // A myMainFloor outside 0 to 2 on a level other than 3 leaves the list empty, and then
        // MakeNewRoute fails on First().
        if (isTraversing || myMainFloor == 2) { //выбираем верхний этаж для патрулирования
            allThePossibleRoutePoints.AddRange(DoorsManager.Instance.doors2.Select(d => d.transform));
            allThePossibleRoutePoints.AddRange(KeysManager.Instance.keys2.Select(d => d.transform));
            allThePossibleRoutePoints.AddRange(HideoutManager.Instance.hideouts2);
        }

        if (isTraversing || myMainFloor == 1) { //выбираем средний этаж для патрулирования
            allThePossibleRoutePoints.AddRange(DoorsManager.Instance.doors1.Select(d => d.transform));
            allThePossibleRoutePoints.AddRange(KeysManager.Instance.keys1.Select(d => d.transform));
            allThePossibleRoutePoints.AddRange(HideoutManager.Instance.hideouts1);
        }

        if (isTraversing || myMainFloor == 0) { //выбираем нижний этаж для патрулирования
            allThePossibleRoutePoints.AddRange(DoorsManager.Instance.doors0.Select(d => d.transform));
            allThePossibleRoutePoints.AddRange(KeysManager.Instance.keys0.Select(d => d.transform));
            allThePossibleRoutePoints.AddRange(HideoutManager.Instance.hideouts0);
        }
    }

    /// <summary>
    /// Hearing ignores walls: only the straight-line distance to the player is compared with
    /// noticeSoundDistance.
    /// </summary>
    public void NoticeSound() {
        if (Vector3.Distance(player.position, transform.position) < noticeSoundDistance) {
            Debug.Log("Monster hears your step");
            isChasingPlayer = true;
            currentActionTimer = checkPlayerWhileChasingPeriod;
            myAgent.speed = chaseSpeed;
            myAgent.SetDestination(player.position);
        }
    }

    /// <summary>
    /// Not seeing the player changes nothing here; an ongoing chase is not cancelled, it only ends
    /// when the agent runs out of path.
    /// </summary>
    private void CheckIfSeePlayer() { //эта функция не переключит напрямую на другое состояние, это лишь изменит canSeePlayer и ...chasing.
        canSeePlayer = myVision.CheckForPlayer(); //можем ли мы видеть игрока?
        if (canSeePlayer) { //если видим игрока, но до этого не видели - оставляем вопросы, и направляемся в его сторону
            isChasingPlayer = true;
            currentActionTimer = checkPlayerWhileChasingPeriod;
            myAgent.speed = chaseSpeed;
            myAgent.SetDestination(player.position);
            //говнокод перед тем как уйти во вторую половину: Он тут для медсестры.
            if (iAmNurse && nurseStates[0]) { nurseStates = new bool[5]; }
        }
    }

    private void MakeNewRoute() { //двигаемся в случайном направлении, но ByTriggers визуально проверяем, то закрыта ли дверь
        myAgent.speed = patrolSpeed;

        //говнокод: Чисто для медсестры - возможно, что она была в режиме лени, а затем вышла в коридор. Мы проверяем ее здесь, и хагим, едим, платим, девочка, идим отсюда.
        if (iAmNurse && nurseStates[4]) {
            myAgent.SetDestination(realHideoutInsideThisRoom.position);
            currentActionTimer = newRouteSwitchPeriod;
            constantLookUpTimer = lookUpPeriod;
            return;
        }

        //говнокод здесь
        if (iAmNurse && nurseStates[2] && !nurseStates[3]) {
            tenSecondsTimer = 10f;
            nurseStates[3] = true;
        }

        if (particularDoorForNewRoute == null) {
            // Shuffling by random keys and taking First throws on an empty list; every call picks
            // uniformly among doors, keys and hideouts.
            myAgent.SetDestination(allThePossibleRoutePoints.OrderBy(random => Random.Range(0f, 1f)).First().position);
            currentActionTimer = newRouteSwitchPeriod;
            constantLookUpTimer = lookUpPeriod;
        } else {
            Debug.Log("выбираем точку за дверью");
            // Doors are excluded, so only keys whose path passes through the chosen door or
            // hideouts whose nearest door it is count as points behind that door.
            var suitablePoints = allThePossibleRoutePoints.Where(point => !point.GetComponent<DoorScript>() && //монстр никогда не двинется в обсосанную комнату за запертой дверью
                ( point.GetComponent<KeyScript>() && point.GetComponent<KeyScript>().pathFromOperatingRoom.Contains(particularDoorForNewRoute) || //ключ не в комнате, но его можно найти
                point.GetComponent<HideoutScript>() && point.GetComponent<HideoutScript>().nearestDoor == particularDoorForNewRoute)); //убежище, которое нужные нам

            Transform decision = null;

            // Count() runs the Where filter again, and OrderBy runs it a third time, each with
            // GetComponent calls per point.
            if (suitablePoints.Count() > 0) {
                decision = suitablePoints.OrderBy(random => Random.Range(0f, 1f)).First();
            }

            //говнокод чтобы медиатим прятались в той комнате, где находятся
            if (iAmNurse && nurseStates[1] && !nurseStates[2]) {
                // For the nurse only hideouts behind the door count, and this replaces the earlier
                // choice even when that choice was a key.
                suitablePoints = allThePossibleRoutePoints.Where(point => !point.GetComponent<DoorScript>() && !point.GetComponent<KeyScript>() &&
                    (point.GetComponent<HideoutScript>() && point.GetComponent<HideoutScript>().nearestDoor == particularDoorForNewRoute)); //убежище, которое нам нужно и которого не существует

                if (suitablePoints.Count() > 0) {
                    decision = suitablePoints.OrderBy(random => Random.Range(0f, 1f)).First();
                }

                if (decision == null) {
                    Debug.Log("сброс медсестры, причина: в помещении нет укрытий");
                    nurseStates = new bool[5];
                }
            }

            // The door must be cleared before the recursive call below, otherwise the recursion
            // would filter by the same door again and never end.
            particularDoorForNewRoute = null; //теперь мы очистливаемся

            if (decision != null) {
                //Говнокод здесь
                if (iAmNurse) {
                    realHideoutInsideThisRoom = decision;
                }
                myAgent.SetDestination(decision.position);
                currentActionTimer = newRouteSwitchPeriod;
                constantLookUpTimer = lookUpPeriod;
            } else {
                // With the door cleared this recursion takes the random branch, so it goes at most
                // one level deep.
                MakeNewRoute(); //говнокод, для которого требуется отдельная проверка: Бывает такое, что монстры не находят маршрут, и уходят в бесконечный цикл
            }
        }
    }

    /// <summary>
    /// Stops the agent and waits; Update calls MakeNewRoute when the timer runs out. Relax(10000f)
    /// works as a catch that never ends on its own.
    /// </summary>
    private void Relax(float time = relaxTime) {
        myAgent.ResetPath();
        anim.SetBool("Walking", false);
        isRelaxing = true;
        currentActionTimer = time;
    }

    private bool CheckDistanceToPlayer() {
        // A hiding player is never caught by distance alone; hideouts are checked only by
        // CheckHideout.
        return (!PlayerTriggers.Instance.isHiding && Vector3.Distance(transform.position, player.position) < distanceToCatchPlayer);
    }

    private void Update() {
        if (isRelaxing) {
            if (currentActionTimer >= 0f) {
                currentActionTimer -= Time.deltaTime;
                if (currentActionTimer <= 0f) {
                    MakeNewRoute();
                    isRelaxing = false;
                }
            }
        } else {
            anim.SetBool("Walking", true);
            // With 0.6 as the reference speed a chase speed of 1.2 plays the animation twice as
            // fast.
            anim.speed = myAgent.speed / 0.6f; //0.6f - среднее значение из двух скоростей

            // Standing on the inner side of a closed door, the monster opens it unconditionally so
            // it cannot be trapped in a room.
            if (myTriggers.approachingTheDoorFromInside && !myTriggers.isDoorOpened) { //нельзя выйти за закрытую дверь, на которую наступаешь
                if (!myTriggers.DoorInteract(true)) { Debug.LogError("Монстр не может выйти из комнаты! Как он оказался в запертой комнате?"); }; //на всякий случай открываем его здесь, как будто это могло случиться
            }

            if (closesDoorWhileExitingRoom && myTriggers.exitingTheRoom && myTriggers.isDoorOpened){
                if (!myTriggers.DoorInteract(false)) { Debug.LogError("Это очень странно, но монстр не может закрыть дверь"); } //просто так, на всякий
            }

            if (isChasingPlayer) { //проверки игрока, когда он рядом, и проверки уже у двери
                // Return skips the rest of this frame so nothing replaces the endless relax once
                // the player is caught.
                if (!PlayerBoosters.Instance.invincible_on && CheckDistanceToPlayer()) { Relax(10000f); return; } //побежал за игроком, отдыхай в этом бесконечном месте
                if (currentActionTimer >= 0f) {
                    currentActionTimer -= Time.deltaTime;
                    if (currentActionTimer <= 0f) {
                        CheckIfSeePlayer(); //живой отладчик и костыль: Есть баг с монстрами, их иногда "склеивает" со стенами, и они прекращают погоню даже через isChasingPlayer = false;
                    }
                }
                // Reaching the last known position (no path left) is what ends a chase, not losing
                // sight.
                if (!myAgent.hasPath) {
                    isChasingPlayer = false;
                    if (myTriggers.approachingTheDoorFromOutside && !myTriggers.isDoorOpened && opensDoorWhileChasing) {
                        currentActionTimer = timeToOpenDoorWhileChasing;
                        isOpeningTheDoor = true;
                        //Говнокод здесь
                        if (iAmNurse) { nurseStates[0] = true; } //медсестра желает поискать игрока в этой комнате
                    } else if (myTriggers.approachingTheDoorFromOutside && !myTriggers.isDoorOpened && fakesOpeningTheDoor) { //дверь закрыта но пофиг, давай искать других
                        Relax(3f);
                    } else { //нормальный монстр будет отдыхать, даже если он не нашел игрока
                        Relax();
                    }
            }} else
            if (isOpeningTheDoor) { //откроем так откроем
                if (currentActionTimer >= 0f) {
                    currentActionTimer -= Time.deltaTime;
                    if (currentActionTimer <= 0f) {
                        if (myTriggers.DoorInteract(true)) { //можем открыть
                            // The next route chosen after the relax is limited to points behind
                            // this door.
                            particularDoorForNewRoute = myTriggers.GetTheDoor(); //ведем поиски только за этой дверью
                            //Говнокод здесь
                            if (iAmNurse && nurseStates[0]) { nurseStates[1] = true; } //медсестра проверяет комнату
                        } else if (iAmNurse && nurseStates[0]) {
                            nurseStates = new bool[5];
                        }
                        isOpeningTheDoor = false;
                        Relax(1f);
                    }
                }
            } else {
                if (closesDoorWhilePassingBy && myTriggers.approachingTheDoorFromOutside && myTriggers.isDoorOpened) { //относится к монстру, который будет наблюдать за дочкой на 1 этаже на которую я наступаю
                    myTriggers.DoorInteract(false);
                    Relax(1f);
                }
                // Each door is rolled for at most once in a row; coming back to the same door
                // gives no new chance until another door is tried in between.
                if (chanceToOpenDoorWhilePatroling > 0.001f && myTriggers.approachingTheDoorFromOutside && !myTriggers.isDoorOpened && myTriggers.GetTheDoor() != doorWhichJustTriedToOpenWhilePatroling) {
                    doorWhichJustTriedToOpenWhilePatroling = myTriggers.GetTheDoor();
                    if (Random.Range(0f, 1f) < chanceToOpenDoorWhilePatroling) {
                        // Zero makes the opening branch fire on the next frame with no delay.
                        currentActionTimer = 0f; //на следующем апдейте монстр попытается открыть дверь
                        isOpeningTheDoor = true;
                        return;
                    }
                }

                if (checksEveryOpenRoom && myTriggers.approachingTheDoorFromOutside && myTriggers.isDoorOpened && myTriggers.GetTheDoor() != openDoorWhichAlreadyInspecting) { //монстр, который интересуется открытыми комнатами, нашел открытую комнату, и эта комната - не та, которую он расследовал до этого
                    openDoorWhichAlreadyInspecting = myTriggers.GetTheDoor(); //записываем дверь, дабы более не расследовать эту комнату
                    particularDoorForNewRoute = myTriggers.GetTheDoor(); //ведем поиски только за этой дверью, чтобы найти тут убежище, ведь мы открыли эту дверь
                    Relax(1f);
                }

                // The look-up check runs every second while patrolling; returning on that frame
                // postpones the route timer by one frame.
                if (constantLookUpTimer >= 0f) {
                    constantLookUpTimer -= Time.deltaTime;
                    if (constantLookUpTimer <= 0f) {
                        constantLookUpTimer = lookUpPeriod;
                        CheckIfSeePlayer();
                        return;
                    }
                }

                // A route that takes longer than newRouteSwitchPeriod is abandoned with a 2 second
                // pause.
                if (currentActionTimer >= 0f) {
                    currentActionTimer -= Time.deltaTime;
                    if (currentActionTimer <= 0f) {
                        Relax(2f);
                        return;
                    }
                }

                //говнокод здесь
                if (iAmNurse && nurseStates[3] && tenSecondsTimer > 0f) {
                    tenSecondsTimer -= Time.deltaTime;
                    if (tenSecondsTimer <= 0f) {
                        nurseStates[4] = true; //юху медсестра вернулась в эту комнату, ну она никогда не уходит на самом деле, закончившая проверку медсестра бежит в коридор, в ней логики нет
                       MakeNewRoute();
                       return;
                    }
                }

                // pathPending is tested too, since right after SetDestination hasPath is still
                // false while the path is being worked out.
                if (!myAgent.hasPath && !myAgent.pathPending) { //иначе монстр будет в режиме "нет ошибок, нет нет, все ок", когда он стоит на той же точке, куда и идет (типичная глупая ошибка) 
                    //говнокод начало: медсестра - копия морфа. Этот скрипт изначально не предназначался для более чем одного монстра
                    if (iAmNurse && nurseStates[1] && !nurseStates[2]) {
                        // The nurse moves on to the searching state only if the player hides in
                        // exactly the hideout she walked to.
                        if (PlayerTriggers.Instance.placeOfHiding != null && PlayerTriggers.Instance.placeOfHiding.transform == realHideoutInsideThisRoom) {
                            nurseStates[2] = true; //юхууууу медсестра нашла игрока, это до сих пор не 8 утра
                        } else {
                            Debug.Log("сброс медсестры, причина: игрок по факту не был в укрытии при первой проверке");
                            nurseStates = new bool[5];
                        }
                    }

                    if (iAmNurse && nurseStates[4]) { //если прошло аж 10 секунд, медсестра его провтыкала
                        nurseStates = new bool[5];
                    }
                    //конец говнокода первой половины

                    Relax(); //закончив новый поиск, монстр чувствует себя отдохнувшим
                }
            }
        }
    }

    public void CheckHideout(GameObject hideout) { //когда игрок в укрытии, триггеры проверяют, не касается ли монстр триггеров укрытия
        if (PlayerTriggers.Instance.isHiding && !PlayerBoosters.Instance.invincible_on && !PlayerBoosters.Instance.invisible_on &&
            PlayerTriggers.Instance.placeOfHiding == hideout.GetComponentInParent<HideoutScript>()) {
                // The nurse coming back with state 4 set can reveal the player regardless of how
                // long they have been hiding.
                if (PlayerTriggers.Instance.timeOfHiding > maxPlayerHidingTime || iAmNurse && nurseStates[4]) { //таймер будет сброшен только в случае убежища, достигнутого подряд монстру
                    if (Random.Range(0f, 1f) < chanceToRevealHidingPlayer) {
                        Relax(10000f); //тоже самое бесконечное отдыхание, внешние скрипты сделают монстру выгон и пробразят соответствующим образом анимацию
                    }
            }
        }
    }
}
