/*
 * Sorts hideout positions by floor. On Awake, each floor root's child colliders become an array of
 * their transforms. GetComponentsInChildren also includes the root's own collider and by default
 * skips inactive objects. Instance finds the component in the scene on first access.
 */
using System.Linq;
using UnityEngine;

public class HideoutManager : MonoBehaviour {
	private static HideoutManager _instance;

	public static HideoutManager Instance {
		get {
			if(_instance == null)
				_instance = GameObject.FindObjectOfType<HideoutManager>();
			return _instance;
		}
	}
	public Transform floor2;
	public Transform floor1;
	public Transform floor0;

	[HideInInspector] public Transform[] hideouts2;
	[HideInInspector] public Transform[] hideouts1;
	[HideInInspector] public Transform[] hideouts0;

	void Awake () {
		hideouts2 = floor2.GetComponentsInChildren<Collider>().Select(h => h.transform).ToArray();
		hideouts1 = floor1.GetComponentsInChildren<Collider>().Select(h => h.transform).ToArray();
		hideouts0 = floor0.GetComponentsInChildren<Collider>().Select(h => h.transform).ToArray();
	}
}
