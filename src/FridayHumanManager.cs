/*
 * Sets up the humans for a level and tracks them. Start gathers the child transforms of the spawn,
 * phone and interest parents and picks one random working phone. It then spawns 5, 6 or 7 random
 * human prefabs for game levels 1 to 3, each at a random spawn that no placed human is within 0.5
 * units of. The class also relays hunter state to every human and shows tutorial success once
 * every human's audio has played death.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FridayHumanManager : MonoBehaviour
{

	private static FridayHumanManager _instance;
	public static FridayHumanManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<FridayHumanManager>();
			}
			return _instance;
		}
	}

	public Dictionary<HumanStereotype,int> avoidancePriority = new Dictionary<HumanStereotype, int>()
	{
		{HumanStereotype.Sucker, 25},
		{HumanStereotype.Bro, 50},
		{HumanStereotype.Athlete, 75}
	};

	readonly int[] humansForGameLevel = {5,6,7};

	public Transform parentSpawns,parentPhones,parentInterests;
	public Material huntMaterial;
	public GameObject[] humanPrefabs;

	[HideInInspector]
	public List<FridayHumanMind> allHumans;
	[HideInInspector]
	public List<Transform> allSpawns;
	[HideInInspector]
	public List<Transform> allPhones;
	[HideInInspector]
	public List<Transform> allInterests;

	[HideInInspector]
	public Transform workingPhone;

	[HideInInspector]
	public bool waitingForPolice;


	// Use this for initialization
	void Start()
	{
		allSpawns = parentSpawns.Cast<Transform>().ToList();
		allPhones = parentPhones.Cast<Transform>().ToList();
		allInterests = parentInterests.Cast<Transform>().ToList();

		workingPhone = allPhones.OrderBy(random => Random.Range(0f,1f)).First();

		// gameLevel must be 1 to 3. For example, level 2 reads index 1 and spawns six humans.
		for(int i = 0; i < humansForGameLevel[GameManager.Instance.gameLevel - 1];i++)
		{
			GameObject newHuman = Instantiate(humanPrefabs.OrderBy(random => Random.Range(0f,1f)).First(),transform);
			// First throws if every spawn lies within 0.5 units of an already placed human.
			Transform spawn = allSpawns
				.OrderBy(random => Random.Range(0f,1f))
				.First(p => !allHumans.Exists(a => Vector3.Distance(a.transform.position,p.transform.position) < 0.5f));
			newHuman.transform.position = spawn.position;
			allHumans.Add(newHuman.GetComponent<FridayHumanMind>());
		}
	}

	public void UpdateHunterState(bool isHunter)
	{
		allHumans.ForEach(h => h.UpdateHunterState(isHunter));
	}

	public void CheckIfEveryonesDead()
	{

		// Looks up each human's FridayHumanAudio, and success fires only when none of them still
		// has playedDeath false.
		if(allHumans.Select(h => h.GetComponent<FridayHumanAudio>()).Count(h => !h.playedDeath) == 0)
		{
			TutorialManager.Instance.ShowSuccess();
		}
	}

}
