/*
 * Plays a human's voice and footstep sounds, choosing the male or female clip set by isFemale.
 * Screams, hurt and death sounds all share the mouth source through PlayMouth. A scream queues
 * looping hard breathing, which Update starts once the mouth is found silent on two consecutive
 * frames, while hurt and death cancel it. Death also asks FridayHumanManager whether every human
 * is dead.
 */
using UnityEngine;
using System.Linq;

public class FridayHumanAudio : MonoBehaviour
{

	public bool isFemale;
	public float screamRadius;
	[HideInInspector]
	public float footstepMinRadius;
	[HideInInspector]
	public float footstepMaxRadius;
	[HideInInspector]
	public float breatheMinRadius;
	[HideInInspector]
	public float breatheMaxRadius;


	public AudioSource mouth;
	public AudioSource footstep;

	public AudioClip hardBreathing;
	public AudioClip[] screamsMale,screamsFemale,hurtMale,hurtFemale,deathMale,deathFemale,footsteps;
	AudioClip prevStepClip;



	bool queueBreathing;
	bool waitOneFrame;
	[HideInInspector]
	public bool playedDeath;

	void PlayMouth(AudioClip targetClip, float minDistance, float maxDistance, float volume = 1f, bool mustLoop = false)
	{
		if(mouth.isPlaying)
		{
			mouth.Stop();
		}
		mouth.volume = volume;
		mouth.loop = mustLoop;
		mouth.minDistance = minDistance;
		mouth.maxDistance = maxDistance;
		mouth.clip = targetClip;
		mouth.Play();
	}
	void Update()
	{
		if(waitOneFrame)
		{
			waitOneFrame = false;
			if(!mouth.isPlaying && queueBreathing)
			{
				queueBreathing = false;
				PlayMouth(hardBreathing,breatheMinRadius,breatheMaxRadius,0.5f,true);
			}
		}
		else if(!mouth.isPlaying && queueBreathing)
		{
			waitOneFrame = true;
		}
	}

	public void PlayScream()
	{
		AudioClip[] target = isFemale ? screamsFemale : screamsMale;

		// Skips when a scream from this set is already the mouth's clip, even if that clip has
		// finished playing.
		if(target.Contains(mouth.clip))
		{
			return;
		}

		queueBreathing = true;

		// Ordering by random keys shuffles the array, and First throws if the array is empty.
		AudioClip toPlay = target.OrderBy(random => Random.Range(0f,1f)).First();
		PlayMouth(toPlay,screamRadius / 2,screamRadius);
	}

	public void PlayHurt()
	{
		if(playedDeath)
		{
			return;
		}
		AudioClip[] target = isFemale ? hurtFemale : hurtMale;


		queueBreathing = false;

		AudioClip toPlay = target.OrderBy(random => Random.Range(0f,1f)).First();
		PlayMouth(toPlay,screamRadius,screamRadius);
	}

	public void PlayDeath()
	{
		playedDeath = true;
		
		AudioClip[] target = isFemale ? deathFemale : deathMale;
		FridayHumanManager.Instance.CheckIfEveryonesDead();

		queueBreathing = false;

		AudioClip toPlay = target.OrderBy(random => Random.Range(0f,1f)).First();
		PlayMouth(toPlay,screamRadius,screamRadius);
	}
	public void PlayFootStep()
	{
		// Picks a random clip other than the previous one, so footsteps needs at least two
		// distinct clips or First throws.
		AudioClip toPlay = footsteps.OrderBy(random => Random.Range(0f,1f)).First(f => f != prevStepClip);

		if(footstep.isPlaying)
		{
			footstep.Stop();
		}
		footstep.minDistance = footstepMinRadius;
		footstep.maxDistance = footstepMaxRadius;
		footstep.PlayOneShot(toPlay);
		prevStepClip = toPlay;
	}
}
