/*
 * Tracks which door trigger the monster stands in and which inner and outer sub-triggers it has
 * entered and left, so the mind script can tell approaching from inside, approaching from outside
 * and leaving a room. OnTriggerEnter records the colliders. OnTriggerExit marks a side as passed,
 * or clears everything when the monster leaves the current door. Door actions go through
 * DoorScript.BotTrigger on the current door.
 */
using UnityEngine;

public class MonsterTriggers : MonoBehaviour {
    private Collider currentDoor;
    private Collider currentDoorIn;
    private Collider currentDoorOut;

    private bool passedDoorIn, passedDoorOut;

    public bool approachingTheDoorFromInside {
        get { return (currentDoor != null && currentDoorIn != null && !passedDoorOut); }
    }

    public bool approachingTheDoorFromOutside {
        get { return (currentDoor != null && currentDoorOut != null && !passedDoorIn); }
    }

    /// <summary>
    /// Becomes true once both side triggers have been exited while the same door collider is still
    /// current.
    /// </summary>
    public bool exitingTheRoom {
        get { return (currentDoor != null && passedDoorOut && passedDoorIn); }
    }

    public bool isDoorOpened {
        // Assumes every collider tagged Door carries a DoorScript.
        get { return (currentDoor != null && currentDoor.GetComponent<DoorScript>().isOpened); }
    }

    public DoorScript GetTheDoor() { //ключ и дверь читают нужную им часть (GetComponent<> or GetComponentInChildren<>) из одного и того же триггера.
        if (currentDoor != null) {
            return currentDoor.GetComponent<DoorScript>();
        } else {
            return null;
        }
    }

    public bool DoorInteract(bool toOpen) {
        return currentDoor != null && GetTheDoor().BotTrigger(toOpen);
    }

    void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Door")){ //если мы прошли первый триггер, и перекрылись в нем новые триггеры, то старые стираем.
            currentDoor = other;
            // A side trigger's parent collider identifies its door, so side triggers left over
            // from another overlapping door are dropped together with their passed flags.
            if (currentDoorIn != null && currentDoorIn.transform.parent.GetComponent<Collider>() != other) {
                currentDoorIn = null; passedDoorIn = false;            
            }
            if (currentDoorOut != null && currentDoorOut.transform.parent.GetComponent<Collider>() != other) {
                currentDoorOut = null; passedDoorOut = false;
            }
        }
        // Side triggers are recorded without checking which door they belong to; the Door branch
        // above only filters the ones already stored.
        if (other.CompareTag("DoorIn")) { currentDoorIn = other; }
        if (other.CompareTag("DoorOut")) { currentDoorOut = other; }

        // Hideout contact is handed to the parent mind, which decides whether the hiding player is
        // revealed.
        if (other.CompareTag("Hideout")) { GetComponentInParent<MonsterMind>().CheckHideout(other.gameObject); }
    }

    void OnTriggerExit(Collider other) {
        // Clearing happens only when the current door is left, so leaving an older overlapping
        // door does not wipe the newer one.
        if (other.CompareTag("Door") && currentDoor == other) {
            currentDoor = null; currentDoorIn = null; currentDoorOut = null; passedDoorIn = false; passedDoorOut = false;
        }
        // The passed flags are set on leaving any side trigger, not only those of the current
        // door.
        if (other.CompareTag("DoorIn")) {
            passedDoorIn = true;
        }
        if (other.CompareTag("DoorOut")) {
            passedDoorOut = true;
        }
    }
}
