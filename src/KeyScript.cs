/*
 * Picking up the key sets isPickedUp and hides its GameObject.
 */
using UnityEngine;

public class KeyScript : MonoBehaviour {
	public bool isPickedUp { get; private set; }

	public DoorScript[] pathFromOperatingRoom;

	public void PickUp() {
		isPickedUp = true;
		gameObject.SetActive(false);
	}
}
