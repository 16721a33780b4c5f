/*
 * Holds the data for one hideout route waypoint, which HideoutScript reads.
 */
using UnityEngine;

public class HideoutPoint : MonoBehaviour {
	public float timeToPos;

	public bool hasCorrespondingDoor;
	public Transform correspondingDoor;
	public bool isPositiveTurn;
	public bool isOpening;
	public float limitOpenRotation;
}
