/*
 * Plays a monster's footsteps and, after a random number of footsteps, a moan through a separate
 * audio source.
 */
using UnityEngine;
using System.Linq;

public class MonsterAudio : MonoBehaviour {

    public bool isBigMonster;

	public AudioSource footstep;
	public AudioClip[] footstepsNormal;
	public AudioClip[] footstepsBig;
	private AudioClip prevStepClip;

	public AudioSource mouth;
	public AudioClip moanSound;
    public AudioClip moanSoundAlt;
    public bool doesMoanOften;
	private int stepsToNextMoan;

	void Awake() {
        // Integer Random.Range excludes the maximum, giving 12 to 15 steps between moans normally
        // and 7 to 10 when doesMoanOften is set.
        stepsToNextMoan = !doesMoanOften ? Random.Range( 12, 16 ) : Random.Range( 7, 11 );
    }

    private void Moan() {
        stepsToNextMoan--;
        if( stepsToNextMoan == 0 ) {
            // The alternate moan plays half the time, but only when one is assigned.
            AudioClip currentSound = moanSoundAlt != null && Random.Range( 0f, 1f ) < 0.5f ? moanSoundAlt : moanSound;
            if( mouth.isPlaying ) { mouth.Stop(); }
            mouth.PlayOneShot( currentSound );
            stepsToNextMoan = !doesMoanOften ? Random.Range( 12, 16 ) : Random.Range( 7, 11 );
        }
    }

    public void PlayFootStep() {

        AudioClip[] clips = !isBigMonster ? footstepsNormal : footstepsBig;
        // Picks a random clip other than the previous one. First throws if the set holds no other
        // clip, so each set needs at least two distinct clips.
        AudioClip toPlay = clips.OrderBy( random => Random.Range( 0f, 1f ) ).First( f => f != prevStepClip );
        if( footstep.isPlaying ) { footstep.Stop(); }
        footstep.PlayOneShot( toPlay );
        Moan();
        prevStepClip = toPlay;

    }

}
