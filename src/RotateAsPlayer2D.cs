/*
 * Rotates a UI element about Z to follow the player's yaw plus a fixed 225-degree offset, calling
 * Update once on enable so the first frame is already correct.
 */
using UnityEngine;

public class RotateAsPlayer2D : MonoBehaviour
{
	private Transform player;
	private RectTransform myRect;
	
	void OnEnable()
	{
		if(player == null)
		{
			player = GameObject.FindGameObjectWithTag("Player").transform;
		}
		myRect = transform as RectTransform;
		
		Update();
	}
	
	// Update is called once per frame
	void Update ()
	{
		myRect.localRotation = Quaternion.Euler(0f, 0f, player.rotation.eulerAngles.y + 135f + 90f);
	}
}
