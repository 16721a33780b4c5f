using UnityEngine;

/// <summary>
/// On a human's trigger child: a human walking into a door opens it.
/// </summary>
public class FridayHumanTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Door"))
		{
			other.GetComponent<FridayDoorLogic>().BotTrigger();
		}
	}
}
