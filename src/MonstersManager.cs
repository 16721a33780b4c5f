/*
 * On Awake, picks one random MonsterGreet per floor and marks it in charge. Floor 2 always gets
 * one, floor 1 when gameLevel is above 1, floor 0 when it is above 2. Instance finds the manager
 * in the scene the first time it is read.
 */
using System.Linq;
using UnityEngine;

public class MonstersManager : MonoBehaviour {
    private static MonstersManager _instance;
    public static MonstersManager Instance {
        get {
            if (!_instance) {
                _instance = FindObjectOfType<MonstersManager>();
            }
            return _instance;
        }
    }

    public MonsterGreet[] floor2;
    public MonsterGreet[] floor1;
    public MonsterGreet[] floor0;

    private void Awake() {
        // Ordering by random keys shuffles the array; First throws if the array is empty.
        MonsterGreet active = floor2.OrderBy(random => Random.Range(0f, 1f)).First();
        active.inCharge = true;
        // A greeter whose body is activated some other way is only marked, not switched on here.
        if (!active.shouldActivateBody) {
            active.gameObject.SetActive(true);
        }

        // For example, gameLevel 2 activates floors 2 and 1 but not floor 0.
        if (GameManager.Instance.gameLevel > 1) {
            active = floor1.OrderBy(random => Random.Range(0f, 1f)).First();
            active.inCharge = true;
            if (!active.shouldActivateBody) {
                active.gameObject.SetActive(true);
            }
        }

        if (GameManager.Instance.gameLevel > 2) {
            active = floor0.OrderBy(random => Random.Range(0f, 1f)).First();
            active.inCharge = true;
            if (!active.shouldActivateBody) {
                active.gameObject.SetActive(true);
            }
        }
    }
}
