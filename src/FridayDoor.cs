/*
 * Swings a door about its local Y axis at 100 degrees per second, between its start angle and
 * maxDelta degrees away, in the direction set by opensPositiveRotY. Open and Close start the
 * swing, and Update advances it. NavMeshObstacle carving is switched back on only when the door is
 * fully open.
 */
using UnityEngine;
using UnityEngine.AI;

public class FridayDoor : MonoBehaviour
{

	[HideInInspector]
	public bool inProcess;
	[HideInInspector]
	public bool isOpened;

	public bool opensPositiveRotY;
	public float maxDelta;
	NavMeshObstacle myObstacle;
	float startY;
	/// <summary>
	/// Degrees swung away from the start angle, kept between 0 and maxDelta.
	/// </summary>
	float relative;
	const float speed = 100f;
	int direction;

	// Use this for initialization
	void Start()
	{
		myObstacle = GetComponent<NavMeshObstacle>();
		startY = transform.localRotation.eulerAngles.y;
		direction = !opensPositiveRotY ? -1 : 1;
		relative = 0f;
	}

	void Update()
	{
		if(inProcess)
		{
			float from = transform.localRotation.eulerAngles.y;
			float newY;
			if(isOpened)
			{
				newY = from + Time.deltaTime * speed * direction;
				relative += Time.deltaTime * speed;
				// Overshoot snaps to the exact end angle. For example, with maxDelta 90 the door
				// stops at startY plus or minus 90.
				if(relative > maxDelta)
				{
					newY = startY + maxDelta * direction;
					relative = maxDelta;
					inProcess = false;
					myObstacle.carving = true;
				}
			}
			else
			{
				newY = from - Time.deltaTime * speed * direction;
				relative -= Time.deltaTime * speed;
				if(relative < 0f)
				{
					newY = startY;
					relative = 0f;
					inProcess = false;
				}
			}
			transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x,newY,transform.localRotation.eulerAngles.z);
		}
	}

	public void Open()
	{
		if(isOpened)
		{
			return;
		}
		isOpened = true;
		inProcess = true;
		myObstacle.carving = false;
	}

	public void Close()
	{
		if(!isOpened)
		{
			return;
		}
		isOpened = false;
		inProcess = true;
		myObstacle.carving = false;
	}

}
