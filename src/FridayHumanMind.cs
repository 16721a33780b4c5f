/*
 * Drives one non-player human: it wanders between route points, pauses, reacts to seeing the
 * player, bodies and sounds, runs to the working phone or flees, and takes hits. Speeds, animation
 * rates and noise radii come from per-stereotype tables. Two countdowns share Update:
 * currentActionTimer switches between walking a route and relaxing, and constantLookUpTimer
 * triggers a vision check every 0.2 s. State is shared through FridayHumanManager: once any human
 * reaches the phone, waitingForPolice turns later alarms into fleeing instead of phoning. Hits
 * from the player arrive through GetHit and sounds through NoticeSound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class FridayHumanMind : MonoBehaviour
{
    public HumanStereotype stereotype;
    [HideInInspector] public bool isWounded = false;

    /// <summary>
    /// Base speed unit that the speed tables multiply; for example an Athlete walks at 3 × 2 = 6
    /// and runs at 3 × 4 = 12.
    /// </summary>
    private const float humanConstantOfSpeed = 3f;

    private Dictionary<HumanStereotype, float> walkSpeed = new Dictionary<HumanStereotype, float>() {
        {HumanStereotype.Sucker, humanConstantOfSpeed}, {HumanStereotype.Bro, humanConstantOfSpeed * 1.5f},
        {HumanStereotype.Athlete, humanConstantOfSpeed * 2f}
    };

    private Dictionary<HumanStereotype, float> walkAnimSpeed = new Dictionary<HumanStereotype, float>() {
        {HumanStereotype.Sucker, 1f}, {HumanStereotype.Bro, 2f},
        {HumanStereotype.Athlete, 3f}
    };

    private Dictionary<HumanStereotype, float> runSpeed = new Dictionary<HumanStereotype, float>() {
        {HumanStereotype.Sucker, humanConstantOfSpeed * 2f}, {HumanStereotype.Bro, humanConstantOfSpeed * 3f},
        {HumanStereotype.Athlete, humanConstantOfSpeed * 4f}
    };

    private Dictionary<HumanStereotype, float> runAnimSpeed = new Dictionary<HumanStereotype, float>() {
        {HumanStereotype.Sucker, 1f}, {HumanStereotype.Bro, 1.5f},
        {HumanStereotype.Athlete, 2f}
    };

    /// <summary>
    /// The noise tables supply the minimum radii that SetAllSoundDistances writes into
    /// FridayHumanAudio.
    /// </summary>
    private Dictionary<HumanStereotype, float> walkNoise = new Dictionary<HumanStereotype, float>() {
        {HumanStereotype.Sucker, 1f}, {HumanStereotype.Bro, 2f},
        {HumanStereotype.Athlete, 3f}
    };

    private Dictionary<HumanStereotype, float> runNoise = new Dictionary<HumanStereotype, float>() {
        {HumanStereotype.Sucker, 3f}, {HumanStereotype.Bro, 4f},
        {HumanStereotype.Athlete, 5f}
    };

    private Dictionary<HumanStereotype, float> breatheNoise = new Dictionary<HumanStereotype, float>() {
        {HumanStereotype.Sucker, 1f}, {HumanStereotype.Bro, 1f},
        {HumanStereotype.Athlete, 1.5f}
    };

    /// <summary>
    /// Percent chance that a heard sound is investigated; it is compared against an integer from 0
    /// to 99, so 100 means always and Sucker's 33 means 33 in 100.
    /// </summary>
    private Dictionary<HumanStereotype, float> chanceToCheckNoise = new Dictionary<HumanStereotype, float>() {
        {HumanStereotype.Sucker, 33f}, {HumanStereotype.Bro, 66f},
        {HumanStereotype.Athlete, 100}
    };

    private const float relaxTime = 1.5f;
    private const float lookUpPeriod = 0.2f;
    /// <summary>
    /// Percent chance that a human who spots a wounded one walks to it rather than running to the
    /// phone.
    /// </summary>
    private float chanceToStayWithWounded = 67f;
    private const float distToThePhoneCall = 1f;
    private const float newRouteSwitchPeriod = 90f;
    /// <summary>
    /// Pool of doors, spawns, phones and interest points, used for random wandering and for picking
    /// an escape point.
    /// </summary>
    List<Transform> allThePossibleRoutePoints;

    /// <summary>
    /// Counts down the current walk or rest; 10000 is used as an effectively endless value while
    /// heading to the phone or waiting by a wounded human.
    /// </summary>
    private float currentActionTimer;
    private float constantLookUpTimer;
    private bool canSeePlayer;
    private bool isRelaxing;
    private FridayHumanMind woundedBro;
    private bool navigatingToPhone;
    private bool isHunterMode;

    private Transform player;
    private Animator anim;
    private NavMeshAgent myAgent;
    private FridayHumanAudio myNoise;
    private MonsterVision myVision;
    private FridayHumanTrigger myTriggers;
    private NavMeshObstacle myCorpse;
    private Renderer myBody;
    private Material myNormalMaterial;
    private Transform mySkeleton;

    private void OnEnable()
    {
        // Needs an object tagged Player and the listed components on this object or its children
        // before anything else runs.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        myAgent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        myNoise = GetComponent<FridayHumanAudio>();
        myVision = GetComponentInChildren<MonsterVision>();
        myTriggers = GetComponentInChildren<FridayHumanTrigger>();
        myCorpse = GetComponent<NavMeshObstacle>();
        myBody = GetComponentInChildren<SkinnedMeshRenderer>();
        myNormalMaterial = myBody.material;
        // Searches only direct children; mySkeleton stays null if none is on the HumanBody layer.
        mySkeleton = transform.Cast<Transform>().FirstOrDefault(
            t => t.gameObject.layer == LayerMask.NameToLayer("HumanBody")
        );

        PlayerAudio.Instance.SubscribeMonsterEars(this);

        // Takes the manager's per-stereotype counter and post-increments it, so each human of a
        // stereotype gets the next priority value.
        myAgent.avoidancePriority = FridayHumanManager.Instance.avoidancePriority[stereotype]++;
        myCorpse.enabled = false;

        SetAllSoundDistances();
        GetAllRoutePoints();
    }

    public void SetAllSoundDistances()
    {
        // SpeedState 2 is the running state, 1 walking and 0 idle, as set elsewhere in this class.
        bool isRunning = anim.GetInteger("SpeedState") == 2;
        float scopeCoef = 5f;
        float coefForHunting = 5f;
        float overHuntCoef = 1f;

        // Example for a walking Bro: breathing 1 to 6, footsteps 2 to 7; in hunter mode the
        // minimums double and the maximums grow by 6, giving breathing 2 to 12 and footsteps 4 to
        // 13.
        myNoise.breatheMinRadius = breatheNoise[stereotype];
        myNoise.breatheMaxRadius = myNoise.breatheMinRadius + scopeCoef;
        myNoise.footstepMinRadius = isRunning ? runNoise[stereotype] : walkNoise[stereotype];
        myNoise.footstepMaxRadius = myNoise.footstepMinRadius + scopeCoef;

        if (isHunterMode)
        {
            myNoise.breatheMinRadius *= 2f;
            myNoise.breatheMaxRadius += coefForHunting + overHuntCoef;
            myNoise.footstepMinRadius *= 2f;
            myNoise.footstepMaxRadius += coefForHunting + overHuntCoef;
        }
    }

    public void UpdateHunterState(bool isHunter)
    {
        isHunterMode = isHunter;
        myBody.material = isHunter ? FridayHumanManager.Instance.huntMaterial : myNormalMaterial;

        myBody.gameObject.layer = isHunter ? 8 : 0; // 8 = Monster Layer, 0 = Default Layer
        SetAllSoundDistances();
    }

    void GetAllRoutePoints()
    {
        allThePossibleRoutePoints = new List<Transform>();

        // Order does not matter, because callers either shuffle or filter and sort the list.
        allThePossibleRoutePoints.AddRange(FridayDoorsManager.Instance.allDoors.Select(d => d.transform));
        allThePossibleRoutePoints.AddRange(FridayHumanManager.Instance.allSpawns.Select(d => d.transform));
        allThePossibleRoutePoints.AddRange(FridayHumanManager.Instance.allPhones.Select(d => d.transform));
        allThePossibleRoutePoints.AddRange(FridayHumanManager.Instance.allInterests.Select(d => d.transform));
    }

    private void MoveToPhone(bool running)
    {
        navigatingToPhone = true;
        isRelaxing = false;
        // Marks the trip as a phone run so that Update can detect arrival and MakeNewRoute keeps
        // resending the human there.
        myAgent.SetDestination(FridayHumanManager.Instance.workingPhone.position);
        if (running)
        {
            anim.SetInteger("SpeedState", 2);
            anim.speed = runAnimSpeed[stereotype];
            myAgent.speed = runSpeed[stereotype];
        }
        else
        {
            anim.SetInteger("SpeedState", 1);
            anim.speed = walkAnimSpeed[stereotype];
            myAgent.speed = walkSpeed[stereotype];
        }
        SetAllSoundDistances();

        // Keeps the action timer from expiring, so Update does not switch to Relax before the
        // phone is reached.
        currentActionTimer = 10000f;
    }

    private void RunForYourLife()
    {
        Transform exit;
        try
        {
            // Keeps points between 10 and 25 units away, then picks the one with the largest dot
            // product of the away-from-player vector and the point's world position.
            exit = allThePossibleRoutePoints.Where(
                p => Vector3.Distance(transform.position, p.position) > 10f && Vector3.Distance(transform.position, p.position) < 25f
            ).OrderByDescending(p => Vector3.Dot(transform.position - player.position, p.position)).First();
        }
        catch (Exception)
        {
            // First throws when no point falls in that range, and the fallback is a uniformly
            // shuffled pick from the whole pool.
            exit = allThePossibleRoutePoints.OrderBy(random => UnityEngine.Random.Range(0f, 1f)).First();
        }

        //Play Scream Sound
        myNoise.PlayScream();

        //Send to random location by maximal distance with running animation
        isRelaxing = false;
        anim.SetInteger("SpeedState", 2);
        anim.speed = runAnimSpeed[stereotype];
        SetAllSoundDistances();
        myAgent.speed = runSpeed[stereotype];
        myAgent.SetDestination(exit.position);
    }

    void CheckIfSeePlayer()
    {
        // Seeing the player triggers the alarm at once, from both the periodic look-up and the
        // re-enable path in Update.
        canSeePlayer = myVision.CheckForPlayer(false);
        if (canSeePlayer) NoticeHazard();
    }

    void NoticeHazard()
    {
        woundedBro = null;
        // If the police are already called, the alarm means fleeing; otherwise the human sprints
        // to the phone and screams only if not already heading there.
        if (FridayHumanManager.Instance.waitingForPolice)
        {
            RunForYourLife();
        }
        else
        {
            if (!navigatingToPhone)
            {
                //Play Scream Sound 
                myNoise.PlayScream();
            }

            MoveToPhone(true);
        }
    }

    /// <summary>
    /// Wounded humans and those already on a phone run ignore sounds.
    /// </summary>
    public void NoticeSound(float soundSpread)
    {
        if (isWounded || navigatingToPhone) return;
        // The sound counts as heard when the player is closer than the spread times the global
        // coefficient.
        if (Vector3.Distance(player.position, transform.position) < soundSpread * PlayerAudio.Instance.noiceSpreadCoef)
        {
            if (anim.GetInteger("SpeedState") == 2)
            {
                //RUN AWAY
                RunForYourLife();
            }
            else
            {
                // Investigating only re-targets the agent to the player's current position; speed,
                // animation and timers stay as they were.
                if (UnityEngine.Random.Range(0, 100) < chanceToCheckNoise[stereotype])
                {
                    myAgent.SetDestination(player.position);
                }
                else
                {
                    MoveToPhone(false);
                }
            }
        }
    }

    public void GetHit()
    {
        isWounded = true;

        //Play Hurt Sound
        myNoise.PlayHurt();

        anim.speed = 1f;
        // Killed is read before it is changed below, so the first and second hits both raise the
        // player's shaking and later hits do not.
        if (anim.GetInteger("Killed") < 1)
        {
            PlayerWeapons.Instance.ImproveInsanity();
        }

        // First hit sets Wounded, any later hit sets Killed.
        if (anim.GetInteger("Wounded") != 1)
        {
            anim.SetInteger("Wounded", 1);
        }
        else
        {
            anim.SetInteger("Killed", 1);
        }

        myAgent.enabled = false;
        // A wounded but living body becomes a navmesh obstacle; once killed, the obstacle is
        // turned off again.
        myCorpse.enabled = anim.GetInteger("Killed") < 1;
    }

    void MakeNewRoute()
    {
        // While the phone has not been reached and no one else called, a new route always means
        // walking back toward the phone.
        if (navigatingToPhone && !FridayHumanManager.Instance.waitingForPolice)
        {
            //Still running to the Phone
            MoveToPhone(false);
            return;
        }

        anim.SetInteger("SpeedState", 1);
        anim.speed = walkAnimSpeed[stereotype];
        SetAllSoundDistances();
        myAgent.speed = walkSpeed[stereotype];
        //get route randomly from points
        var sampleRoute = allThePossibleRoutePoints.OrderBy(random => UnityEngine.Random.Range(0f, 1f)).First();
        myAgent.SetDestination(sampleRoute.position);

        currentActionTimer = newRouteSwitchPeriod;
        // Resets the look-up countdown, which also restarts vision checks that were stopped.
        constantLookUpTimer = lookUpPeriod;
    }

    void Relax(float time = relaxTime)
    {
        // Clearing the path matters: otherwise Update's no-path check would not match and the
        // agent would keep moving.
        myAgent.ResetPath();
        anim.SetInteger("SpeedState", 0);
        anim.speed = 1f;
        isRelaxing = true;

        currentActionTimer = time;
    }

    void Update()
    {
        // Wounded or killed humans are driven only by animation and GetHit.
        if (isWounded) return;
        
        // A disabled agent is re-enabled here, then the human either reacts to the player at once
        // or starts a fresh route.
        if (!myAgent.enabled)
        {
            myAgent.enabled = true;
            CheckIfSeePlayer();
            if (!canSeePlayer)
            {
                MakeNewRoute();
            }
        }
        
        if (isRelaxing)
        {
            // When the rest ends, a new route starts; isRelaxing is cleared after MakeNewRoute so
            // the walk is not treated as resting.
            if(currentActionTimer >= 0)
            {
                currentActionTimer -= Time.deltaTime;
                if(currentActionTimer <= 0)
                {
                    MakeNewRoute();
                    isRelaxing = false;
                }
            }


            // A resting human with no wounded companion skips the rest of Update; one guarding a
            // wounded human keeps checking and panics once that human is killed.
            if (woundedBro)
            {
                if (woundedBro.anim.GetInteger("Killed") != 0)
                {
                    //PANIC!!
                    NoticeHazard();
                }
            }
            else
            {
                return;
            }
        }

        // Arriving within 1 unit places the call for everyone and starts the level timer.
        if (navigatingToPhone && Vector3.Distance(FridayHumanManager.Instance.workingPhone.position, transform.position) < distToThePhoneCall)
        {
            navigatingToPhone = false;

            FridayHumanManager.Instance.waitingForPolice = true;
            GameManager.Instance.runTimer = true;
        }
        
        // Every 0.2 s this branch runs the vision checks and then returns, so that frame skips the
        // action timer and path checks below.
        if (constantLookUpTimer >= 0)
        {
            constantLookUpTimer -= Time.deltaTime;
            if(constantLookUpTimer <= 0)
            {
                constantLookUpTimer = lookUpPeriod;
                CheckIfSeePlayer();
                if (!canSeePlayer && !navigatingToPhone && !FridayHumanManager.Instance.waitingForPolice)
                {
                    // A visible killed body always raises the alarm, and takes priority over a
                    // wounded one.
                    var alreadyKilled = FridayHumanManager.Instance.allHumans.FirstOrDefault(
                        h => h.anim.GetInteger("Killed") != 0 && myVision.CheckForBody(h.myBody, h.mySkeleton)
                    );
                    if (alreadyKilled)
                    {
                        NoticeHazard();
                    }
                    else
                    {
                        // Excludes the human already being tended, so the same wounded human is
                        // not picked again.
                        var woundedPerson = FridayHumanManager.Instance.allHumans.FirstOrDefault(
                            h => h != woundedBro && h.isWounded && myVision.CheckForBody(h.myBody, h.mySkeleton)
                        );
                        if (woundedPerson)
                        {
                            //Go to hurt human
                            if (UnityEngine.Random.Range(0, 100) < chanceToStayWithWounded)
                            {
                                Debug.Log("<color=magenta>ARE YOU ALRIGHT, BRO??</color>");
                                woundedBro = woundedPerson;
                                myAgent.SetDestination(woundedBro.transform.position);
                            }
                            else
                            {
                                woundedBro = null;
                                MoveToPhone(true);
                            }
                        }
                    }
                }
                // Returns only on a look-up frame.
                return;
            }
        }

        // When a walk lasts its full 90 s, the human rests for 1.5 s before choosing a new route.
        if (currentActionTimer >= 0)
        {
            currentActionTimer -= Time.deltaTime;
            if (currentActionTimer <= 0)
            {
                //Change Action
                Relax();
                return;
            }
        }

        // Arriving, or losing the path, means resting; next to a wounded human the rest is
        // effectively endless until that human dies.
        if(!myAgent.hasPath && !myAgent.pathPending)
        {
            //Stop
            if (woundedBro)
            {
                Relax(10000f);
            }
            else
            {
                Relax();
            }
        }

    }

    public void FixFallingPosition()
    {
        StartCoroutine(FixPosition());
    }

    private IEnumerator FixPosition()
    {
        // Steps the body back 1 unit along its forward axis, spread over 60 frames at animation
        // speed 1; at speed 2 there are 120 steps of 1/120 unit each.
        int frames = Mathf.CeilToInt(60f * anim.speed);
        float totalDistance = 1f;
        for (int i = 0; i < frames; i++)
        {
            transform.localPosition -= transform.forward * totalDistance / frames;
            yield return new WaitForEndOfFrame();
        }
    }
}
