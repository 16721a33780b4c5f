using UnityEngine;

/// <summary>
/// A "Floor" trigger that tells FloorsManager which floors to show when the player walks in.
/// </summary>
public class FloorTrigger : MonoBehaviour {
	public bool floor0;
	public bool floor1;
	public bool floor2;

	public void Trigger() {
		FloorsManager.Instance.NeedFloor(floor0, floor1, floor2);
	}
}
