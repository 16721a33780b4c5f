/*
 * Scene-wide lookup that holds the door open and close clips and, from Awake, every
 * FridayDoorLogic among its children.
 */
using UnityEngine;

public class FridayDoorsManager : MonoBehaviour
{
	private static FridayDoorsManager _instance;
	public static FridayDoorsManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<FridayDoorsManager>();
			}
			return _instance;
		}
	}




	public AudioClip doorOpen;
	public AudioClip doorClose;
	[HideInInspector]
	public FridayDoorLogic[] allDoors;

	void Awake()
	{
		allDoors = GetComponentsInChildren<FridayDoorLogic>();
	}

}
