/*
 * Moves the player through a NavMeshAgent from cross-platform input, lowers the head while
 * crouching and bobs it as the player walks. Speed comes from a posture table plus the speed
 * upgrade level, and is doubled by the speed-up booster. The head-bob phase grows with the
 * distance moved each frame, and each time the phase enters a new step period it triggers a
 * footstep sound. Die hands the head over to physics and starts the game-over flow. Upgrade levels
 * are read from PlayerPrefs on Awake.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.AI;

using System.Collections.Generic;

public class PlayerMovement : MonoBehaviour
{
	private static PlayerMovement _instance;
	
	public static PlayerMovement Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<PlayerMovement>();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Speed multipliers keyed by {inSpaceSuit, crouched, running}, in the same order GetInput
	/// builds. As with the audio radii, there is no entry for crouched and running at once.
	/// </summary>
	private Dictionary<bool[], float> movementVelocities = new Dictionary<bool[], float>(new BoolArrayComparer()) { 
		{new bool[] {false, false, false}, 1f},
		{new bool[] {false, true, false}, 0.5f},
		{new bool[] {false, false, true}, 1.5f},
		{new bool[] {true, false, false}, 0.8f},
		{new bool[] {true, true, false}, 0.4f},
		{new bool[] {true, false, true}, 1.2f}
	};
	
	public Transform head;
	
	public bool blockInput;
	
	[Header("Alien Params")]
	public float crouchDeltaY = 0.125f;
	public float crouchSpeed = 2f;
	
	public bool crouched = false;
	public bool running = false;
	public bool inSpaceSuit = false;
	
	private Vector3 normalHeadPosition;
	/// <summary>
	/// initHeadPosition is the standing pose. normalHeadPosition is the crouch-adjusted base that
	/// the bob offset is added to.
	/// </summary>
	private Vector3 initHeadPosition;
	
	private float tiltParam;
	private float curTiltX, curTiltY;
	private float tiltPeriod = 1.8f;
	private float maxTiltX = 0.09f, maxTiltY = 0.09f;
	private float tiltSpeed;
	 
	private int prevStepN;
	
	[Header("Upgrades")]
	public int speedLevel = 0;
	public int hunterLevel = 0;
	public int noiseLevel = 0;
	public int stealthLevel = 0;
	
	private Vector2 m_Input;
	private const float playerConstantOfSpeed = 3f;
	private float speed;
	
	private NavMeshAgent m_Agent;
	
	private void Awake()
	{
		m_Agent = GetComponent<NavMeshAgent>();
		
		initHeadPosition = head.localPosition;
		normalHeadPosition = initHeadPosition;
		
		speedLevel = PlayerPrefs.GetInt("Stat_0", 0);
		hunterLevel = PlayerPrefs.GetInt("Stat_1", 0);
		noiseLevel = PlayerPrefs.GetInt("Stat_2", 0);
		stealthLevel = PlayerPrefs.GetInt("Stat_3", 0);
	}
	
	private void Update()
	{
		if(blockInput)
		{
			speed = 0f;
		}
		else
		{
			GetInput(out speed);
		}
		
		// The head moves at crouchSpeed * crouchDeltaY per second, 0.25 units per second with the
		// defaults, so the full 0.125 drop takes 0.5 s. It is then clamped and the UI is told
		// once.
		if(crouched && normalHeadPosition.y + crouchDeltaY > initHeadPosition.y)
		{
			normalHeadPosition = new Vector3(normalHeadPosition.x, normalHeadPosition.y - crouchSpeed * crouchDeltaY * Time.deltaTime,
				normalHeadPosition.z);
			
			if(normalHeadPosition.y + crouchDeltaY < initHeadPosition.y)
			{
				normalHeadPosition.y = initHeadPosition.y - crouchDeltaY;
				UIManager.Instance.CrouchedState();
			}
		}
		
		if(!crouched && normalHeadPosition.y < initHeadPosition.y) // uncrouched
		{
			normalHeadPosition = new Vector3(normalHeadPosition.x, normalHeadPosition.y + crouchSpeed * crouchDeltaY * Time.deltaTime,
				normalHeadPosition.z);
			
			if(normalHeadPosition.y > initHeadPosition.y)
			{
				normalHeadPosition.y = initHeadPosition.y;
				UIManager.Instance.NormalState();
			}
		}
	}
	
	private void LateUpdate()
	{
		UpdateHeadTilt();
	}
	
	private void UpdateHeadTilt()
	{
		if(blockInput)
		{
			return;
		}
		
		// tiltSpeed is the distance moved this frame, so the bob advances with distance travelled,
		// not with time.
		tiltParam += tiltSpeed;
		
		// During the first period both offsets ease down from 0 to -0.09 along a parabola.
		if(tiltParam <= tiltPeriod)
		{
			curTiltX = -maxTiltX / Mathf.Pow(tiltPeriod, 2f) * Mathf.Pow(tiltParam, 2f);
			curTiltY = -maxTiltY / Mathf.Pow(tiltPeriod, 2f) * Mathf.Pow(tiltParam, 2f);
		}else
		{
			// Example: tiltParam 2.7 gives steps = ceil(1.5) = 2, which is even, so X = -0.18/3.24
			// * (2.7 - 3.6)^2 + 0.09 = 0.045, and Y = -0.36/3.24 * (2.7 - 2.7)^2 = 0. Y is at its
			// top mid-step and at -0.09 on each period boundary.
			int steps = Mathf.CeilToInt(tiltParam / tiltPeriod);
			
			// A footstep plays when tiltParam first passes 1.8 and on each later period boundary.
			// prevStepN isn't reset by ResetHeadTilt.
			if(steps != prevStepN)
			{
				prevStepN = steps;
				PlayerAudio.Instance.PlayAlienFootStep();
			}
			
			// X swings from -maxTiltX to +maxTiltX on odd periods and back on even ones, which
			// sways the head from side to side.
			if(steps % 2 != 0)
			{
				curTiltX = 2 * maxTiltX / Mathf.Pow(tiltPeriod, 2f) * Mathf.Pow(tiltParam - steps * tiltPeriod, 2f) - maxTiltX;
			}
			else
			{
				curTiltX = -2 * maxTiltX / Mathf.Pow(tiltPeriod, 2f) * Mathf.Pow(tiltParam - steps * tiltPeriod, 2f) + maxTiltX;
			}
			
			curTiltY = -4 * maxTiltY / Mathf.Pow(tiltPeriod, 2f) * Mathf.Pow(tiltParam - (steps - 0.5f) * tiltPeriod, 2f);
		}
		
		Vector3 tiltVector = new Vector3(curTiltX, curTiltY, 0);
		Vector3 headTargetPosition = normalHeadPosition + tiltVector;
		
		head.localPosition = headTargetPosition;
	}

    private void GetInput(out float speed)
    {
        // Read input
        float horizontal = CrossPlatformInputManager.GetAxis("Horizontal");
        float vertical = CrossPlatformInputManager.GetAxis("Vertical");
		
		m_Input = new Vector2(horizontal, vertical);
		
		// normalize input if it exceeds 1 in combined length:
		if (m_Input.sqrMagnitude > 1)
		{
			m_Input.Normalize();
		}
        
        // Example: speedLevel 1 while walking gives (0.2 + 1) * 1 * 0.02 s * 3 = 0.072 units this
        // frame at full stick, and 0.144 with speed-up.
        speed = (speedLevel * 0.2f + movementVelocities[new bool[] { inSpaceSuit, crouched, running }]) * m_Input.magnitude * Time.deltaTime * playerConstantOfSpeed;

		if(PlayerBoosters.Instance.speedUp_on)
		{
			speed *= 2f;
		}
		
		Vector3 desiredMove = transform.forward*m_Input.y + transform.right*m_Input.x;
        desiredMove = desiredMove.normalized;

        desiredMove.x = desiredMove.x*speed;
        desiredMove.z = desiredMove.z*speed;
		
		// used for head tilt
		tiltSpeed = desiredMove.magnitude;
		
		m_Agent.Move(desiredMove);
    }
	
	public void StartCrouching()
	{
		crouched = true;
	}

	public void StartUnCrouching()
	{
		crouched = false;
	}
	
	/// <summary>
	/// Turns off triggers, mouse look, the agent and this script. It then lets the head fall as a
	/// rigidbody spun toward the killer before the game-over calls.
	/// </summary>
	public void Die(Vector3 alienHeadPos)
	{
		PlayerTriggers.Instance.gameObject.SetActive(false);
		
		GetComponent<MouseLook>().enabled = false;
		m_Agent.enabled = false;
		enabled = false;
		
		GameObject weapon = GameObject.FindGameObjectWithTag("PlayerHead");
		if(weapon != null)
		{
			weapon.SetActive(false);
		}
		
		foreach(Collider p in head.GetComponentsInChildren<BoxCollider>())
		{
			p.enabled = true;
		}
		
		Rigidbody headRigidBody = head.GetComponent<Rigidbody>();
		headRigidBody.isKinematic = false;
		headRigidBody.useGravity = true;
		
		// The torque axis is the offset from the player to alienHeadPos, scaled by 50000 as an
		// impulse.
		headRigidBody.AddTorque((alienHeadPos - transform.position) * 50000f, ForceMode.Impulse);
		
		PlayerAudio.Instance.PlayGameOver();
		GameManager.Instance.GameOver();
	}
	
	public void ResetHeadTilt()
	{
		tiltParam = 0f;
		head.localPosition = normalHeadPosition;
	}
}
