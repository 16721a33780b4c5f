/*
 * When triggered, it waits 1.5 seconds, then plays the attached audio and calls BotTrigger(false)
 * on every door in DoorsManager's three lists, with Union dropping duplicates.
 */
using UnityEngine;
using System.Linq;

public class GirlGreetSpecial : Triggerable {
    private float waitForIt;

    public override void Trigger() {
        waitForIt = 1.5f;
    }

    void Update () {
	    if(waitForIt>0) {
            waitForIt -= Time.deltaTime;

            if(waitForIt <= 0) {
                GetComponent<AudioSource>().Play();
                var doors = DoorsManager.Instance.doors0.Union(DoorsManager.Instance.doors1).Union(DoorsManager.Instance.doors2);
                foreach (var item in doors) {
                    item.BotTrigger(false);
                }
            }
        }
    }
}
