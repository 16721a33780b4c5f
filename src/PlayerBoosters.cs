/*
 * Keeps four single-use boosters, each with an owned flag, an active flag and a countdown. The
 * owned flags are loaded from PlayerPrefs as 1 or 0 on enable and written back on disable. A Try
 * method spends an owned booster that isn't already active, starts its timer at the configured
 * maximum, logs an analytics event and plays the booster sound with that booster's index. Update
 * counts each timer down and, on expiry, clears the active flag, plays the end sound and refreshes
 * the booster UI.
 */
using UnityEngine;

public class PlayerBoosters : MonoBehaviour
{
	private static PlayerBoosters _instance;
	
	public static PlayerBoosters Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<PlayerBoosters>();
			}
			return _instance;
		}
	}
	
	public bool speedUp_available;
	public bool invisible_available;
	public bool silent_available;
	public bool invincible_available;
	
	public bool speedUp_on;
	public bool invisible_on;
	public bool silent_on;
	public bool invincible_on;
	
	public float speedUp_timer;
	public float invisible_timer;
	public float silent_timer;
	public float invincible_timer;
	
	public float speedUp_timer_max;
	public float invisible_timer_max;
	public float silent_timer_max;
	public float invincible_timer_max;
	
	void OnEnable()
	{
		speedUp_available = PlayerPrefs.GetInt("speedUp", 0) == 1;
		invisible_available = PlayerPrefs.GetInt("invisible", 0) == 1;
		silent_available = PlayerPrefs.GetInt("silent", 0) == 1;
		invincible_available = PlayerPrefs.GetInt("invincible", 0) == 1;
	}
	
	void OnDisable()
	{
		PlayerPrefs.SetInt("speedUp", speedUp_available ? 1 : 0);
		PlayerPrefs.SetInt("invisible", invisible_available ? 1 : 0);
		PlayerPrefs.SetInt("silent", silent_available ? 1 : 0);
		PlayerPrefs.SetInt("invincible", invincible_available ? 1 : 0);
	}
	
	public bool isAnyBoosterOn
	{
		get {
			return speedUp_on || invisible_on || silent_on || invincible_on;
		}
	}
	
	public void TrySpeedUp()
	{
		// Using a booster clears its owned flag, so it can't be used again until that flag is set
		// once more.
		if (speedUp_available && !speedUp_on)
		{
			LANRIDORFlurry.Instance.pSetEventKeyVal("Use booster", "speedUp");
			speedUp_available = false;
			speedUp_on = true;
			speedUp_timer = speedUp_timer_max;
			PlayerAudio.Instance.PlayBooster(0);
		}
	}
	
	public void TryInvisible()
	{
		if (invisible_available && !invisible_on)
		{
			LANRIDORFlurry.Instance.pSetEventKeyVal("Use booster", "invisible");
			invisible_available = false;
			invisible_on = true;
			invisible_timer = invisible_timer_max;
			PlayerAudio.Instance.PlayBooster(1);
		}
	}
	
	public void TrySilent()
	{
		if (silent_available && !silent_on)
		{
			LANRIDORFlurry.Instance.pSetEventKeyVal("Use booster", "silent");
			silent_available = false;
			silent_on = true;
			silent_timer = silent_timer_max;
			PlayerAudio.Instance.PlayBooster(2);
		}
	}
	
	public void TryInvincible()
	{
		if (invincible_available && !invincible_on)
		{
			LANRIDORFlurry.Instance.pSetEventKeyVal("Use booster", "invincible");
			invincible_available = false;
			invincible_on = true;
			invincible_timer = invincible_timer_max;
			PlayerAudio.Instance.PlayBooster(3);
		}
	}
	
	void Update()
	{
		// A timer counts as running only while positive, so a booster whose max is zero or less
		// stays on and never plays its end sound.
		if (speedUp_timer > 0)
		{
			speedUp_timer -= Time.deltaTime;
			
			if (speedUp_timer <= 0)
			{
				speedUp_on = false;
				PlayerAudio.Instance.PlayBoosterEnd();
				UIBoosters.Instance.RefreshView();
			}
		}
		
		if (invisible_timer > 0)
		{
			invisible_timer -= Time.deltaTime;
			
			if (invisible_timer <= 0)
			{
				invisible_on = false;
				PlayerAudio.Instance.PlayBoosterEnd();
				UIBoosters.Instance.RefreshView();
			}
		}
		
		if (silent_timer > 0)
		{
			silent_timer -= Time.deltaTime;
			
			if (silent_timer <= 0)
			{
				silent_on = false;
				PlayerAudio.Instance.PlayBoosterEnd();
				UIBoosters.Instance.RefreshView();
			}
		}
		
		if (invincible_timer > 0)
		{
			invincible_timer -= Time.deltaTime;
			
			if (invincible_timer <= 0)
			{
				invincible_on = false;
				PlayerAudio.Instance.PlayBoosterEnd();
				UIBoosters.Instance.RefreshView();
			}
		}
	}
}
