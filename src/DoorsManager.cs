using UnityEngine;

/// <summary>
/// Gathers the doors of each floor from every DoorScript under each floor root.
/// </summary>
public class DoorsManager : MonoBehaviour {
	private static DoorsManager _instance;

	public static DoorsManager Instance {
		get {
			if(_instance == null)
				_instance = FindObjectOfType<DoorsManager>();
			return _instance;
		}
	}
	public Transform floor2;
	public Transform floor1;
	public Transform floor0;

	[HideInInspector] public DoorScript[] doors2;
	[HideInInspector] public DoorScript[] doors1;
	[HideInInspector] public DoorScript[] doors0;

	void Awake () {
		doors2 = floor2.GetComponentsInChildren<DoorScript>();
		doors1 = floor1.GetComponentsInChildren<DoorScript>();
		doors0 = floor0.GetComponentsInChildren<DoorScript>();
	}
}
