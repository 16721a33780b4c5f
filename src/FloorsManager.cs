/*
 * Shows or hides three floor objects by toggling every child Renderer and every child LampLight's
 * GameObject on each floor. Awake caches these per floor index, Start shows floors 2 and 1 and
 * hides 0, and NeedFloor lets callers choose any combination.
 */
using UnityEngine;

public class FloorsManager : MonoBehaviour
{

	private static FloorsManager _instance;
	/// <summary>
	/// Found lazily in the scene on first access, and null if none exists.
	/// </summary>
	public static FloorsManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<FloorsManager>();
			}
			return _instance;
		}
	}

	public GameObject[] floors;
	Renderer[][] f_renders;
	GameObject[][] f_lamps;
	bool f2 = true;
	bool f1 = true;
	bool f0 = false;

	/// <summary>
	/// The setter applies the value to the cached renderers and lamps, so it needs Awake to have
	/// run.
	/// </summary>
	bool f2active
	{
		get
		{
			return f2;
		}
		set
		{
			f2 = value;
			foreach(Renderer floorRenderer in f_renders[2])
			{
				floorRenderer.enabled = value;
			}
			foreach(GameObject lamp in f_lamps[2])
			{
				lamp.SetActive(value);
			}
		}
	}
	bool f1active
	{
		get
		{
			return f1;
		}
		set
		{
			f1 = value;
			foreach(Renderer floorRenderer in f_renders[1])
			{
				floorRenderer.enabled = value;
			}
			foreach(GameObject lamp in f_lamps[1])
			{
				lamp.SetActive(value);
			}
		}
	}
	bool f0active
	{
		get
		{
			return f0;
		}
		set
		{
			f0 = value;
			foreach(Renderer floorRenderer in f_renders[0])
			{
				floorRenderer.enabled = value;
			}
			foreach(GameObject lamp in f_lamps[0])
			{
				lamp.SetActive(value);
			}
		}
	}


	void Awake()
	{
		f_renders = new Renderer[3][];
		f_lamps = new GameObject[3][];
		// Needs floors to hold at least three entries, where index 0 to 2 matches f0active to
		// f2active.
		for(int i = 0;i < 3;i++)
		{
			f_renders[i] = floors[i].GetComponentsInChildren<Renderer>();
			
			LampLight[] lamps = floors[i].GetComponentsInChildren<LampLight>();
			f_lamps[i] = new GameObject[lamps.Length];
			for(int j = 0;j < f_lamps[i].Length;j++)
			{
				f_lamps[i][j] = lamps[j].gameObject;
			}
		}
	}
	void Start()
	{
		f2active = true;
		f1active = true;
		f0active = false;
	}

	public void NeedFloor(bool floor0,bool floor1, bool floor2)
	{
		f2active = floor2;
		f1active = floor1;
		f0active = floor0;
	}

}
