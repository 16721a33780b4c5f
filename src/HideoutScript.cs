/*
 * Moves the player into and out of a hideout along waypoint routes, whose HideoutPoint children
 * define the order of steps. StartHiding turns off navigation, movement and the trigger collider,
 * and Update then walks the player through routeIn. StopHiding shows the reveal button.
 * StartRevealing picks an exit route for Update to walk, and StopRevealing gives control back.
 * Both phases share player, step, progress and the start pose of each step, so StartHiding must
 * run first, because player is only found there.
 */
using UnityEngine;

public class HideoutScript : MonoBehaviour {
	public Transform routeIn;
	public Transform routeOut;
	public Transform routeOutAlt;

	public DoorScript nearestDoor;

	HideoutPoint[] inPoints;
	HideoutPoint[] outPoints;
	HideoutPoint[] outPointsAlt;
	HideoutPoint[] finalOutPoints;

	Transform player;

	/// <summary>
	/// Adding this offset to each waypoint puts the camera, not the player pivot, on the waypoint.
	/// </summary>
	Vector3 cameraOffset;

	bool isHiding;
	bool isRevealing;
	int step;

	/// <summary>
	/// Fraction from 0 to 1 of the current step.
	/// </summary>
	float progress;

	Vector3 initStepPos;
	Quaternion initStepRot;

	void Awake() {
		inPoints = new HideoutPoint[routeIn.childCount];
		outPoints = new HideoutPoint[routeOut.childCount];
		if(routeOutAlt != null)
			outPointsAlt = new HideoutPoint[routeOutAlt.childCount];

		for(int i = 0; i < routeIn.childCount; i++) {
			inPoints[i] = routeIn.GetChild(i).GetComponent<HideoutPoint>();
		}
		for(int i = 0; i < routeOut.childCount; i++) {
			outPoints[i] = routeOut.GetChild(i).GetComponent<HideoutPoint>();
		}
		if(routeOutAlt != null)
			for(int i = 0; i < routeOutAlt.childCount; i++) {
				outPointsAlt[i] = routeOutAlt.GetChild(i).GetComponent<HideoutPoint>();
			}
	}

	public void StartHiding() {
		UIManager.Instance.SetActiveAll(false);
		PlayerMovement.Instance.ResetHeadTilt();
		PlayerAudio.Instance.PlayHideout();

		player = GameObject.FindGameObjectWithTag("Player").transform;
		cameraOffset = player.position - Camera.main.transform.position;
		player.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
		player.GetComponent<PlayerMovement>().enabled = false;
		PlayerTriggers.Instance.GetComponent<Collider>().enabled = false;

		// Moves the last exit points to the camera's current height, so the player leaves the
		// hideout at the same eye level.
		outPoints[outPoints.Length-1].transform.position = new Vector3(outPoints[outPoints.Length - 1].transform.position.x, Camera.main.transform.position.y, outPoints[outPoints.Length - 1].transform.position.z);
		if(routeOutAlt != null) outPointsAlt[outPointsAlt.Length-1].transform.position = new Vector3(outPointsAlt[outPointsAlt.Length - 1].transform.position.x, Camera.main.transform.position.y, outPointsAlt[outPointsAlt.Length - 1].transform.position.z);

		isHiding = true;
		progress = 0; step = 0;
		initStepPos = player.position;
		initStepRot = player.rotation;
	}
	void StopHiding() {
		// While hidden, the player blocks agents as an obstacle; the NavMeshAgent stays off.
		player.GetComponent<UnityEngine.AI.NavMeshObstacle>().enabled = true;
		UIManager.Instance.SetActiveAll(true);
		UIManager.Instance.mobileControl.SetActive(false);
		UIManager.Instance.revealBtn.SetActive(true);

		

		isHiding = false;
	}

	public void StartRevealing() {
		DefineRouteOut();

		// The obstacle is turned off here, and StopRevealing turns the agent back on.
		player.GetComponent<UnityEngine.AI.NavMeshObstacle>().enabled = false;
		UIManager.Instance.SetActiveAll(false);
		PlayerAudio.Instance.PlayHideout();

		isRevealing = true;
		progress = 0; step = 0;
		initStepPos = player.position;
		initStepRot = player.rotation;
	}
	void StopRevealing() {
		UIManager.Instance.SetActiveAll(true);
		isRevealing = false;
		player.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
		player.GetComponent<PlayerMovement>().enabled = true;
		PlayerTriggers.Instance.GetComponent<Collider>().enabled = true;
	}

	void DefineRouteOut() {
		// Если маршрута два, выбирать нужный
		if(routeOutAlt == null) {
			finalOutPoints = outPoints;
			return;
		}

		// Picks the route whose last point lies further along the camera's forward direction. For
		// example, 5 against -2 picks outPoints; a tie picks the alternate route.
		Transform point1 = outPoints[outPoints.Length-1].transform;
		Transform point2 = outPointsAlt[outPointsAlt.Length-1].transform;
		Vector3 fwd = Camera.main.transform.forward.normalized;
		Vector3 vec1 = point1.position - Camera.main.transform.position;
		Vector3 vec2 = point2.position - Camera.main.transform.position;
		float dist1 = Vector3.Dot(fwd, vec1);
		float dist2 = Vector3.Dot(fwd, vec2);

		if(dist1 > dist2)
			finalOutPoints = outPoints;
		else
			finalOutPoints = outPointsAlt;
	}

	void Update () {
		if(isHiding) {
			// A step lasts timeToPos seconds: with 0.5, progress grows by 2 per second. Min stops
			// it at 1.
			progress += Time.deltaTime / inPoints[step].timeToPos;
			progress = Mathf.Min(progress, 1);
			// Lerping from the pose saved at the start of the step keeps the player's movement
			// linear.
			player.position = Vector3.Lerp(initStepPos, inPoints[step].transform.position+cameraOffset, progress);
			player.rotation = Quaternion.Lerp(initStepRot, inPoints[step].transform.rotation, progress);

			if(inPoints[step].hasCorrespondingDoor) {
				Quaternion currRot = inPoints[step].correspondingDoor.localRotation;
				if(inPoints[step].isOpening) {
					// An opening door turns to plus or minus limitOpenRotation around Y; a closing
					// door goes back to identity.
					float turn = inPoints[step].limitOpenRotation;
					if(!inPoints[step].isPositiveTurn)
						turn *= -1;
					
					// Lerping from the door's current rotation every frame gives an ease-out.
					inPoints[step].correspondingDoor.localRotation = Quaternion.Lerp(currRot, Quaternion.Euler(currRot.eulerAngles.x, turn, currRot.eulerAngles.z), progress);
				}
				else {
					inPoints[step].correspondingDoor.localRotation = Quaternion.Lerp(currRot, Quaternion.identity, progress);
				}
			}

			// At the end of a step, the current pose becomes the start of the next step.
			if(progress >= 0.999f) {
				step++;
				progress = 0;

				// step is not reset here; StartRevealing resets it.
				if(step == inPoints.Length) {
					StopHiding();
				}
				else {
					initStepPos = player.position;
					initStepRot = player.rotation;
				}
			}
		}
		
		if(isRevealing) {
			// The exit uses the same per-step movement and door logic on the chosen route.
			progress += Time.deltaTime / finalOutPoints[step].timeToPos;
			progress = Mathf.Min(progress, 1);
			player.position = Vector3.Lerp(initStepPos, finalOutPoints[step].transform.position+cameraOffset, progress);
			player.rotation = Quaternion.Lerp(initStepRot, finalOutPoints[step].transform.rotation, progress);

			if(finalOutPoints[step].hasCorrespondingDoor) {
				Quaternion currRot = finalOutPoints[step].correspondingDoor.localRotation;
				if(finalOutPoints[step].isOpening) {
					float turn = finalOutPoints[step].limitOpenRotation;
					if(!finalOutPoints[step].isPositiveTurn)
						turn *= -1;

					finalOutPoints[step].correspondingDoor.localRotation = Quaternion.Lerp(currRot, Quaternion.Euler(currRot.eulerAngles.x, turn, currRot.eulerAngles.z), progress);
				}
				else {
					finalOutPoints[step].correspondingDoor.localRotation = Quaternion.Lerp(currRot, Quaternion.identity, progress);
				}
			}

			if(progress >= 0.999f) {
				step++;
				progress = 0;

				if(step == finalOutPoints.Length) {
					StopRevealing();
				}
				else {
					initStepPos = player.position;
					initStepRot = player.rotation;
				}
			}
		}
	}
}
