/*
 * Groups the doorsAmount FridayDoor objects nearest this object and opens or closes them together,
 * playing the manager's open or close clip on each door's AudioSource. State is read from the
 * first door, which is the nearest one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FridayDoorLogic : MonoBehaviour
{

	public int doorsAmount;
	List<FridayDoor> doors;

	public bool inProcess
	{
		get
		{
			return doors.First().inProcess;
		}
	}

	public bool isOpened
	{
		get
		{
			return doors.First().isOpened;
		}
	}

	// Use this for initialization
	void Start()
	{
		// This runs in Start. Before then doors is null, and First throws on an empty list, so the
		// properties and triggers need at least one door to be found.
		doors = FindObjectsOfType<FridayDoor>()
			.OrderBy(p => Vector3.Distance(transform.position,p.transform.position))
			.Take(doorsAmount)
			.ToList();
	}

	/// <summary>
	/// Bots can only open doors. False input returns false, and any other call returns true,
	/// opening the doors only if they are still closed.
	/// </summary>
	public bool BotTrigger(bool toOpen = true)
	{
		if(!toOpen)
		{
			return false;
		}
		if(toOpen && !doors.First().isOpened)
		{
			doors.ForEach(d => d.Open());
			PlayAudioOpenDoor();
		}
		return true;
	}
	public void PlayerTrigger()
	{
		if(!doors.First().isOpened)
		{
			doors.ForEach(d => d.Open());
			PlayAudioOpenDoor();
		}
		else
		{
			doors.ForEach(d => d.Close());
			PlayAudioCloseDoor();
		}
	}

	



	#region audio
	void PlayAudioOpenDoor()
	{
		foreach(var a in doors.Select(p => p.GetComponent<AudioSource>()))
		{
			if(a.isPlaying)
			{
				a.Stop();
			}
			a.PlayOneShot(FridayDoorsManager.Instance.doorOpen);
		}
	}
	void PlayAudioCloseDoor()
	{
		foreach(var a in doors.Select(p => p.GetComponent<AudioSource>()))
		{
			if(a.isPlaying)
			{
				a.Stop();
			}
			a.PlayOneShot(FridayDoorsManager.Instance.doorClose);
		}
	}
	#endregion

}
