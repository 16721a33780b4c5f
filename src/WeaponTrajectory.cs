/*
 * Plays a scripted weapon swing as a chain of fragments. Each fragment moves and rotates from the
 * pose reached at its start, over a share of totalLengthSec proportional to its partWeight. Child
 * colliders are on only during fragments marked as hitting, and each trigger contact is confirmed
 * by a raycast from the player's head before the human takes the hit. The list of humans already
 * struck is static, shared by every trajectory, and reset by each Attack.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class WeaponTrajectory : MonoBehaviour
{
    [System.Serializable]
    public class TrajFragment
    {
        public Vector3 deltaPos;
        public Vector3 deltaRotEuler;
        public int partWeight;
        public bool isHitPart;
        public AudioClip audioEffect;
    }

    public string moveName;
    public float totalLengthSec;
    [SerializeField] public TrajFragment[] orderList = new TrajFragment[1];
    int currentFragment;

    float weightSum;
    float timer;

    Vector3 initPos;
    Vector3 initRot;

    List<Collider> colliders;
    static List<FridayHumanMind> weaponStriked;
    private static bool queueBloodRequest;

    public void Attack()
    {
        // Fragment durations split the total by weight; with 1 s and weights 1 and 3, the
        // fragments last 0.25 s and 0.75 s.
        weightSum = orderList.Sum(f => f.partWeight);

        currentFragment = 0;
        timer = 0f;
        initPos = transform.localPosition;
        initRot = transform.localRotation.eulerAngles;
        weaponStriked = new List<FridayHumanMind>();
        queueBloodRequest = false;

        // Needs Start to have filled colliders before the first Attack.
        colliders.ForEach(c => c.enabled = orderList[currentFragment].isHitPart);
        
        PlayerAudio.Instance.PlayWeaponSwing(orderList[currentFragment].audioEffect);
    }

    void Start()
    {
        colliders = GetComponentsInChildren<Collider>().ToList();
        colliders.ForEach(c => c.enabled = false);

        //DISABLE
        currentFragment = orderList.Length;
    }

    void Update()
    {
        if (currentFragment == orderList.Length) return;

        float currFragmentTime = totalLengthSec * orderList[currentFragment].partWeight / weightSum;

        if (timer < currFragmentTime)
        {
            timer += Time.deltaTime;
            // Lerp clamps the fraction, so a frame that overshoots still ends exactly at the
            // fragment's delta.
            transform.localPosition = Vector3.Lerp(initPos, initPos + orderList[currentFragment].deltaPos, timer / currFragmentTime);
            transform.localRotation = Quaternion.Lerp(Quaternion.Euler(initRot), Quaternion.Euler(initRot + orderList[currentFragment].deltaRotEuler), timer / currFragmentTime);
        }

        if(timer >= currFragmentTime)
        {
            // The reached pose becomes the base for the next fragment, so deltas accumulate along
            // the chain.
            initPos = transform.localPosition;
            initRot = transform.localRotation.eulerAngles;
            currentFragment++;
            timer = 0f;

            if(currentFragment == orderList.Length)
            {
                // After the last fragment the colliders are turned off, the struck list is cleared
                // and AttackEnd is called.
                UIManager.Instance.AttackEnd();
                colliders.ForEach(c => c.enabled = false);
                weaponStriked.Clear();
            }
            else
            {
                colliders.ForEach(c => c.enabled = orderList[currentFragment].isHitPart);

                PlayerAudio.Instance.PlayWeaponSwing(orderList[currentFragment].audioEffect);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        var currentHumanTarget = other.GetComponentInParent<FridayHumanMind>();
        // Each human is struck at most once per attack.
        if (currentHumanTarget == null || weaponStriked.Contains(currentHumanTarget)) return;

        var ray = PlayerMovement.Instance.head;
        RaycastHit hit;
        // The ray reaches 4 units and ignores triggers; the hit counts only if the first thing it
        // meets is the touched collider, so walls block strikes.
        Physics.Raycast(ray.position, other.transform.position - ray.position, out hit, 4, -1, QueryTriggerInteraction.Ignore);
        if (hit.collider != other) return;

        queueBloodRequest = true;
        PlayerWeapons.Instance.MakeSomeBlood();
        currentHumanTarget.GetHit();
        weaponStriked.Add(currentHumanTarget);
        // Colliders go off after a hit and come back only when a later fragment is a hit part.
        colliders.ForEach(c => c.enabled = false);
    }
}
