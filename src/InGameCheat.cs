/*
 * Debug controls, hidden on Awake, that hit a living human or extend the level timer.
 */
using System.Linq;
using UnityEngine;

public class InGameCheat : MonoBehaviour
{
    void Awake()
    {
        gameObject.SetActive(false);
    }

    public void HitRandom()
    {
        var alive = FridayHumanManager.Instance.allHumans.Where(
            h => !h.GetComponent<FridayHumanAudio>().playedDeath
        );
        if(alive.Count() > 0)
        {
            // Sorting by the wounded flag puts unwounded humans first, so fresh targets are hit
            // before wounded ones are finished off.
            alive.OrderBy(h => h.isWounded).First().GetHit();
        }
    }

    public void AddOneMinute()
    {
        GameManager.Instance.SetLevelTimer(true);
    }
}
