/*
 * Counts down a delay in unscaled time across scene loads, then calls Show on GBNHZshow.Instance
 * when it exists.
 */
using UnityEngine;
using FyberPlugin;

public class AdsGladiator : MonoBehaviour 
{

	public float delayTimer = -10f;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void ExecuteAfter(float delay)
	{
		delayTimer = delay;
	}

	void Update()
	{
		// A negative timer means idle.
		if(delayTimer >= 0f)
		{
			delayTimer -= Time.unscaledDeltaTime;
			if(delayTimer <= 0f)
			{
				ExecuteNow();
			}
		}
	}

	public void ExecuteNow()
	{
		GBNHZshow rv = GBNHZshow.Instance;
		if(rv != null)
		{
			rv.Show();
		}
	}

}
