/*
 * Plays the player's sounds and turns footsteps and breathing into noise events. Monsters
 * subscribe to a parameterless loud-step event, while human enemies and the UI receive a detection
 * radius that comes from the player's posture and the noise upgrade level. Footsteps alternate
 * between two sources and avoid repeating the last clip. A one-second game-over timer plays a
 * second clip when it runs out and pauses breathing until then. HoldBreathe switches the hunter
 * view, the reverb and the heartbeat on or off together.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class PlayerAudio : MonoBehaviour
{
	private static PlayerAudio _instance;
	
	public static PlayerAudio Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<PlayerAudio>();
			}
			return _instance;
		}
	}
	
	private delegate void LoudStep();
	private LoudStep NotifyLoudStep;
	
	private delegate void HumanLoudStep(float detectionRadius);
	private HumanLoudStep NotifyHumanLoudStep;
	
	/// <summary>
	/// Keyed by {inSpaceSuit, crouched, running}, the same order PlayAlienFootStep builds. Each
	/// lookup passes a new array, so a match depends on the comparer given to the dictionary. No
	/// entry has both crouched and running true, so that combination throws KeyNotFoundException on
	/// lookup.
	/// </summary>
	private Dictionary<bool[], float> detectionRadiuses = new Dictionary<bool[], float>(new BoolArrayComparer()) { 
		{new bool[] {false, false, false}, 2f},
		{new bool[] {false, true, false}, 1f},
		{new bool[] {false, false, true}, 4f},
		{new bool[] {true, false, false}, 2.4f},
		{new bool[] {true, true, false}, 1.2f},
		{new bool[] {true, false, true}, 4.8f}
	};
	
	private float breatheRadiusNormal = 1f;
	private float breatheRadiusOverHold = 2f;
	
	public GameObject hunterCamera;
	public Grayscale mainCameraEffect;
	
	[HideInInspector]
	public float noiceSpreadCoef = 3f;
	
	public AudioSource weaponSource;
	
	public AudioSource wearSuit;
	public AudioSource hideout;
	
	public AudioSource footLeft;
	public AudioSource footRight;
	public AudioClip[] footstepsNormal;
	
	public AudioSource gameOverSounds;
	public AudioClip gameOver1;
	public AudioClip gameOver2;
	public AudioClip levelComplete;
	public AudioClip gameComplete;
	public AudioSource[] boosterAudios;
	public AudioSource boosterEnd;
	
	public AudioSource hardBreathe;
	public AudioSource holdBreathe;
	public AudioSource music;
	public AudioSource heartbeat;
	
	public AudioSource[] gameOverSequence;
	
	private AudioReverbZone psychoReverb;
	
	private float gameOverTimer = 0f;
	
	private AudioClip prevStepClip;
	private AudioSource prevFoot;
	
	private float breathePeriod = 1f;
	private float breatheTimer = 0f;
	
	private bool holdingBreathe = false;
	
	void Start()
	{
		psychoReverb = GetComponent<AudioReverbZone>();
		// The UI is subscribed first, so it receives every human-noise event, including breathing.
		NotifyHumanLoudStep += UIManager.Instance.NoticeStepOrBreathe;
	}
	
	void Update()
	{
		// While the game-over or level-complete timer runs, the early return skips the breathing
		// below. When the timer reaches zero, gameOver2 plays after either jingle.
		if(gameOverTimer > 0)
		{
			gameOverTimer -= Time.deltaTime;
			
			if(gameOverTimer <= 0)
			{
				if(gameOverSounds.isPlaying)
				{
					gameOverSounds.Stop();
				}
				
				gameOverSounds.PlayOneShot(gameOver2);
			}
			
			return;
		}
		
		// The timer is reset as soon as it passes breathePeriod, so a breath is emitted about once
		// every second.
		if(breatheTimer < breathePeriod)
		{
			breatheTimer += Time.deltaTime;
			
			if(breatheTimer > breathePeriod)
			{
				breatheTimer = 0f;
				
				SoundBreathe();
			}
		}
	}
	
	public void SoundBreathe()
	{
		// Breathing radius shrinks by 0.1 per noise upgrade level, for example 1 - 0.1 * 3 = 0.7
		// at level 3.
		NotifyHumanLoudStep(breatheRadiusNormal - 0.1f * PlayerMovement.Instance.noiseLevel);
	}
	
	/// <summary>
	/// One flag drives the hunter state, the reverb zone, the hunter camera, the grayscale effect
	/// and the heartbeat, so they are always switched together.
	/// </summary>
	public void HoldBreathe(bool status)
	{
		holdingBreathe = status;
		FridayHumanManager.Instance.UpdateHunterState(status);
		psychoReverb.enabled = status;
		hunterCamera.SetActive(status);
		mainCameraEffect.enabled = status;
		
		if(status)
		{
			heartbeat.Play();
		}
		else
		{
			heartbeat.Stop();
		}
	}
	
	public void BreatheOverHold()
	{
		holdingBreathe = false;
		
		if(hardBreathe.isPlaying)
		{
			hardBreathe.Stop();
		}
		
		hardBreathe.Play();
	}
	
	public void PlayGameOverSequence(int item)
	{
		gameOverSequence[item].Play();
	}
	
	public void PlayGameOver()
	{
		if(gameOverSounds.isPlaying)
		{
			gameOverSounds.Stop();
		}
		
		gameOverSounds.PlayOneShot(gameOver1);
		
		gameOverTimer = 1f;
	}
	
	public void PlayLevelComplete()
	{
		if(gameOverSounds.isPlaying)
		{
			gameOverSounds.Stop();
		}
		
		gameOverSounds.PlayOneShot(GameManager.Instance.gameLevel != 3 ? levelComplete : gameComplete);
		
		gameOverTimer = 1f;
	}
	
	/// <summary>
	/// Index 0 to 3 matches speed-up, invisible, silent and invincible in PlayerBoosters.
	/// </summary>
	public void PlayBooster(int index)
	{
		if(boosterAudios[index].isPlaying)
		{
			boosterAudios[index].Stop();
		}
		
		boosterAudios[index].Play();
	}
	
	public void PlayBoosterEnd()
	{
		if(boosterEnd.isPlaying)
		{
			boosterEnd.Stop();
		}
		
		boosterEnd.Play();
	}
	
	public void PlayWeaponSwing(AudioClip clip)
	{
		if(clip == null)
		{
			return;
		}
		
		if(weaponSource.isPlaying)
		{
			weaponSource.Stop();
		}
		
		weaponSource.PlayOneShot(clip);
	}
	
	public void PlayWearSuit()
	{
		if(wearSuit.isPlaying)
		{
			wearSuit.Stop();
		}
		
		wearSuit.Play();
	}
	
	public void PlayHideout()
	{
		if(hideout.isPlaying)
		{
			hideout.Stop();
		}
		
		hideout.Play();
	}
	
	/// <summary>
	/// The silent booster suppresses both the sound and the monster notification.
	/// </summary>
	public void PlayFootStep(float volume)
	{
		if(PlayerBoosters.Instance.silent_on)
		{
			return;
		}
		
		// prevFoot starts as null, so the first step uses footLeft and later steps alternate.
		AudioSource nextFoot = footLeft == prevFoot ? footRight : footLeft;
		
		// Shuffles the clips by random keys and takes the first one that differs from the previous
		// clip. If every clip equals the previous one, for example a single-clip array after its
		// first use, First throws InvalidOperationException.
		AudioClip nextStepClip = footstepsNormal.OrderBy(random => Random.Range (0f, 1f)).First(f => f != prevStepClip);
		
		if(nextFoot.isPlaying)
		{
			nextFoot.Stop();
		}
		
		nextFoot.PlayOneShot(nextStepClip, volume);
		
		// Only steps louder than 0.5 alert monsters.
		if(volume > 0.5f && NotifyLoudStep != null)
		{
			NotifyLoudStep();
		}
		
		prevFoot = nextFoot;
		prevStepClip = nextStepClip;
	}
	
	public void PlayAlienFootStep()
	{
		if(PlayerBoosters.Instance.silent_on)
		{
			return;
		}
		
		bool inSpaceSuit = PlayerMovement.Instance.inSpaceSuit,
			 crouched = PlayerMovement.Instance.crouched,
			 running = PlayerMovement.Instance.running;
		
		AudioSource nextFoot = footLeft == prevFoot ? footRight : footLeft;
		
		AudioClip nextStepClip = footstepsNormal.OrderBy(random => Random.Range (0f, 1f)).First(f => f != prevStepClip);
		
		if(nextFoot.isPlaying)
		{
			nextFoot.Stop();
		}
		
		// Volume is 1 when running, 0.6 when crouched, and 0.8 otherwise.
		nextFoot.PlayOneShot(nextStepClip, running? 1f : crouched ? 0.6f : 0.8f);
		
		if(NotifyHumanLoudStep != null)
		{
			// Example: in a suit and running the radius is 4.8, and with noiseLevel 3 it becomes
			// 4.8 - 0.3 = 4.5.
			NotifyHumanLoudStep(detectionRadiuses[new bool[] {inSpaceSuit, crouched, running}] - 0.1f * PlayerMovement.Instance.noiseLevel);
		}
		
		// Every one of these steps is louder than 0.5, so it reaches the monster listeners too.
		if(NotifyLoudStep != null)
		{
			NotifyLoudStep();
		}
		
		prevFoot = nextFoot;
		prevStepClip = nextStepClip;
	}
	
	/// <summary>
	/// Monsters get the parameterless loud-step event, and the overload below gives humans the
	/// radius event.
	/// </summary>
	public void SubscribeMonsterEars(MonsterMind monster)
	{
		NotifyLoudStep += monster.NoticeSound;
	}

	public void SubscribeMonsterEars(FridayHumanMind human)
	{
		NotifyHumanLoudStep += human.NoticeSound;
	}
}
