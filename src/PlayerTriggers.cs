/*
 * Tracks the door, hideout and key colliders the player currently stands in and shows the matching
 * UI buttons. The public actions then work on whichever collider was last entered. Floor, monster
 * wake-up and level-complete triggers fire straight away on entry. Time spent hiding builds up
 * until the player reveals.
 */
using UnityEngine;

public class PlayerTriggers : MonoBehaviour
{
	private static PlayerTriggers _instance;
	
	public static PlayerTriggers Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<PlayerTriggers>();
			}
			return _instance;
		}
	}
	
	private Collider currentDoor;
	private Collider currentHideout;
	private Collider currentKey;
	private Collider currentSuit;
	
	public bool isHiding = false;
	
	[HideInInspector]
	public float timeOfHiding;
	
	[HideInInspector]
	public HideoutScript placeOfHiding;
	
	void Update()
	{
		if(isHiding)
		{
			timeOfHiding += Time.deltaTime;
		}
	}
	
	public void DoorInteract()
	{
		// Each action does nothing unless the player is standing inside a matching trigger.
		if(currentDoor != null)
		{
			DoorScript currentDoorScript = currentDoor.GetComponent<DoorScript>();
			currentDoorScript.PlayerTrigger();
		}
	}
	
	public void StartHiding()
	{
		if(currentHideout != null)
		{
			HideoutScript currentHideoutScript = currentHideout.GetComponentInParent<HideoutScript>();
			
			currentHideoutScript.StartHiding();
			isHiding = true;
			placeOfHiding = currentHideoutScript;
		}
	}
	
	public void StartRevealing()
	{
		if(currentHideout != null)
		{
			HideoutScript currentHideoutScript = currentHideout.GetComponentInParent<HideoutScript>();
			
			currentHideoutScript.StartRevealing();
			isHiding = false;
			placeOfHiding = null;
			// Resetting timeOfHiding here is the only reset, so it measures the current stay.
			timeOfHiding = 0f;
		}
	}
	
	public void PickUpKey()
	{
		if(currentKey != null)
		{
			KeyScript currentKeyScript = currentKey.GetComponent<KeyScript>();
			
			currentKeyScript.PickUp();
			TutorialManager.Instance.ShowFoundKey();
		}
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Door"))
		{
			// A door that is mid-animation isn't stored, and its button is hidden.
			if(!other.GetComponent<DoorScript>().inProcess)
			{
				currentDoor = other;
			}
			UIManager.Instance.doorBtn.SetActive(!other.GetComponent<DoorScript>().inProcess);
		}
		
		if(other.CompareTag("Floor"))
		{
			other.GetComponent<FloorTrigger>().Trigger();
		}
		
		if(other.CompareTag("Hideout") && !isHiding)
		{
			currentHideout = other;
			UIManager.Instance.hideBtn.SetActive(true);
			TutorialManager.Instance.ShowFoundHideout();
		}
		
		if(other.CompareTag("Key") && !isHiding)
		{
			currentKey = other;
			UIManager.Instance.pickBtn.SetActive(true);
		}
		
		if(other.CompareTag("MonsterWakeUp"))
		{
			other.GetComponent<MonsterWakeUp>().Trigger();
		}
		
		if(other.CompareTag("Level1Complete"))
		{
			GameManager.Instance.LevelComplete(1);
		}
		
		if(other.CompareTag("Level2Complete"))
		{
			GameManager.Instance.LevelComplete(2);
		}

		if(other.CompareTag("Level3Complete"))
		{
			GameManager.Instance.LevelComplete(3);
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if(other.CompareTag("Door") && currentDoor == other)
		{
			UIManager.Instance.doorBtn.SetActive(false);
			currentDoor = null;
		}
		
		// The hideout isn't cleared while hiding, so StartRevealing can still find it after the
		// player has left its trigger.
		if(other.CompareTag("Hideout") && !isHiding && currentHideout == other)
		{
			UIManager.Instance.hideBtn.SetActive(false);
			currentHideout = null;
		}
		
		if(other.CompareTag("Key") && currentKey == other)
		{
			UIManager.Instance.pickBtn.SetActive(false);
			currentKey = null;
		}
	}
}
