using UnityEngine;

/// <summary>
/// The door trigger that the player, monsters and keys deal with. The FridayDoorLogic beside it swings the door
/// and plays its sounds; this script decides whether the door may open.
/// </summary>
public class DoorScript : MonoBehaviour {
	public bool locked;
	public bool lockedForever;
	public bool floorDoor;
	public bool gameDoor;
	public KeyScript opensMe;

	public bool isOpened {
		get { return GetComponent<FridayDoorLogic>().isOpened; }
	}

	public bool inProcess {
		get { return GetComponent<FridayDoorLogic>().inProcess; }
	}

	/// <summary>
	/// A locked door opens only once its key is picked up, and then stays unlocked.
	/// </summary>
	public void PlayerTrigger() {
		if(lockedForever) {
			GameManager.Instance.msgDoorLocked.SetActive(true);
			return;
		}
		if(locked) {
			if(!opensMe.isPickedUp) {
				GameManager.Instance.msgDoorLocked.SetActive(true);
				TutorialManager.Instance.ShowDoorLocked();
				return;
			}
			locked = false;
			GameManager.Instance.msgDoorUnlocked.SetActive(true);
		}
		GetComponent<FridayDoorLogic>().PlayerTrigger();
	}

	/// <summary>
	/// Opening a locked door fails; closing closes the door if it is open.
	/// </summary>
	public bool BotTrigger(bool toOpen) {
		if(toOpen) {
			return !locked && !lockedForever && GetComponent<FridayDoorLogic>().BotTrigger();
		}
		if(isOpened) {
			GetComponent<FridayDoorLogic>().PlayerTrigger();
		}
		return true;
	}
}
