/*
 * Controls the player's held weapon: it shows the saved selection, shakes this object's local
 * position and passes attacks and blood effects to the selected weapon. The shake swings out to a
 * random offset and back every shakeTime. Its size starts at minShaking and grows with
 * ImproveInsanity.
 */
using System;
using System.Linq;
using UnityEngine;

public class PlayerWeapons : MonoBehaviour
{
    #region SINGLETON PATTERN
    private static PlayerWeapons _instance;

    public static PlayerWeapons Instance
    {
        get
        {
            if (_instance == null)
            {
                // Found by search on first use and cached; it stays null if no such object exists.
                _instance = GameObject.FindObjectOfType<PlayerWeapons>();
            }

            return _instance;
        }


    }
    #endregion

    public float shakeTime;
    public float minShaking, maxShaking, incShakingForStab;
    float currentShaking;
    float timerShake;

    Vector3 oldShakePos;
    Vector3 nextShakePos;

    public GameObject[] allWeapons;
    public GameObject[] bloodEffects;

    int selected;

    private void Awake()
    {
        // Restores the last chosen weapon index, defaulting to the first, and shows only that
        // weapon.
        selected = PlayerPrefs.GetInt("LastSelectedWeapon", 0);
        for (int i = 0; i< allWeapons.Length; i++)
        {
            allWeapons[i].SetActive(i == selected);
        }

        currentShaking = minShaking;
        nextShakePos = Vector3.zero;
        MakeShakePos();
        timerShake = 0f;
    }

    void MakeShakePos()
    {
        oldShakePos = nextShakePos;
        // Alternates targets: after a zero target it picks a random diagonal-ish direction scaled
        // to currentShaking, and after an offset it returns to zero, so each shake goes out and
        // back.
        if(oldShakePos == Vector3.zero)
        {
            var x = UnityEngine.Random.Range(0, 2) >= 1 ? 1 : -1;
            var y = UnityEngine.Random.Range(0, 2) >= 1 ? 1 : -1;
            nextShakePos = new Vector3(x * UnityEngine.Random.Range(1f, 10f), y * UnityEngine.Random.Range(1f, 10f));
            nextShakePos.Normalize();
            nextShakePos *= currentShaking;
        }
        else
        {
            nextShakePos = Vector3.zero;
        }
    }

    private void Update()
    {
        if(timerShake < shakeTime)
        {
            timerShake += Time.deltaTime;
            // The normalized time reaches 1 at shakeTime, and the second check then starts the
            // next leg from the reached target.
            transform.localPosition = Vector3.Lerp(oldShakePos, nextShakePos, timerShake / shakeTime);
        }
        if(timerShake >= shakeTime)
        {
            MakeShakePos();
            timerShake = 0f;
        }
    }

    public void AttackWithCurrentWeapon()
    {
        // Picks a random enabled trajectory on the selected weapon; First throws if none is
        // enabled.
        allWeapons[selected].GetComponents<WeaponTrajectory>().OrderBy(random => UnityEngine.Random.Range(0f, 1f))
            .First(t => t.enabled).Attack();
    }

    public void MakeSomeBlood()
    {
        // Spawned under the weapon's first child, snapped to its origin, then detached so the
        // effect stays in the world while the weapon moves, and removed after 5 s.
        var bloodPrefab = Instantiate(
            bloodEffects.OrderBy(random => UnityEngine.Random.Range(0f, 1f)).First(),
            allWeapons[selected].transform.GetChild(0), true
        );
        bloodPrefab.transform.localPosition = Vector3.zero;
        bloodPrefab.transform.localRotation = Quaternion.identity;
        bloodPrefab.transform.parent = null;
        Destroy(bloodPrefab, 5f);
    }

    public void ImproveInsanity()
    {
        // Capped at maxShaking; for example 0.2 + 0.1 with a cap of 0.25 gives 0.25.
        currentShaking = Mathf.Min(currentShaking + incShakingForStab, maxShaking);
    }

    public void HideWeapon()
    {
        for (int i = 0; i < allWeapons.Length; i++)
        {
            allWeapons[i].SetActive(false);
        }
    }
}
