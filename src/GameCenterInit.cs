/*
 * Awake is empty, so the component does nothing at startup.
 */
using UnityEngine;

public class GameCenterInit : MonoBehaviour {
	void Awake () {
		
	}
}
