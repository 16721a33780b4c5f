/*
 * Randomly places keys and locks doors on up to three floors when the scene starts. Awake gathers
 * the KeyScript components under each floor transform, and Start passes GameManager's gameLevel to
 * positionKeysAndLockDoors. That method handles floor 2, then floor 1, then floor 0, stopping
 * after floor 2 on level 1 and after floor 1 on level 2. On each floor only two keys stay active.
 * One gets a card key prefab and is set as opensMe of a locked exit door; the other gets a random
 * normal key prefab and is set as opensMe of the last door on the first key's path.
 */
using UnityEngine;
using System.Linq;

public class KeysManager : MonoBehaviour {
	
	private static KeysManager _instance;
	
	public static KeysManager Instance {
		get {
			// Found once with FindObjectOfType and cached; returns null if the scene has no
			// KeysManager.
			if( _instance == null ) { _instance = FindObjectOfType<KeysManager>(); }
			return _instance;
		}
	}

	public Transform floor2;
	public Transform floor1;
	public Transform floor0;

    public GameObject[] normalKeyPrefabs;
    public GameObject cardKeyPrefab;

    public AudioClip key_pickup;

    [HideInInspector]
    public KeyScript[] keys2;
    [HideInInspector]
    public KeyScript[] keys1;
    [HideInInspector]
    public KeyScript[] keys0;

	void Awake(){

        // These arrays must be filled here, before Start runs the placement that reads them.
        keys2 = floor2.GetComponentsInChildren<KeyScript>();
        keys1 = floor1.GetComponentsInChildren<KeyScript>();
        keys0 = floor0.GetComponentsInChildren<KeyScript>();

    }

    private void positionKeysAndLockDoors( int level ) {

        // 0

        KeyScript key2KeyMine = keys2.OrderBy(random => Random.Range(0f, 1f)).First( k => k.pathFromOperatingRoom.Length > 1 );
        DoorScript key2KeyBeforeMe = key2KeyMine.pathFromOperatingRoom.Last();
        // Only keys whose path avoids that door qualify, so this can never be key2KeyMine, whose
        // path ends with it.
        KeyScript key2KeyBeforeHim = keys2.OrderBy(random => Random.Range(0f, 1f)).First( k => !k.pathFromOperatingRoom.Contains( key2KeyBeforeMe ) );

        key2KeyBeforeMe.locked = true;
        key2KeyBeforeMe.opensMe = key2KeyBeforeHim;
        DoorScript floor2Door = DoorsManager.Instance.doors2.First( d => d.floorDoor );
        floor2Door.locked = true;
        floor2Door.opensMe = key2KeyMine;

        foreach( KeyScript ks in keys2 ) {
            // Keeps only the two chosen keys; every other key on this floor is hidden.
            ks.gameObject.SetActive( ks == key2KeyBeforeHim || ks == key2KeyMine );
        }

        Instantiate( normalKeyPrefabs.OrderBy(random => Random.Range(0f, 1f)).First(), key2KeyBeforeHim.transform, false );
        Instantiate( cardKeyPrefab, key2KeyMine.transform, false );

        if( level == 1 ) { return; }

        // 1

        KeyScript key1KeyMine = keys1.OrderBy(random => Random.Range(0f, 1f)).First( k => k.pathFromOperatingRoom.Length > 3 );
        DoorScript key1KeyBeforeMe = key1KeyMine.pathFromOperatingRoom.Last();
        KeyScript key1KeyBeforeHim = keys1.OrderBy(random => Random.Range(0f, 1f)).First( k => !k.pathFromOperatingRoom.Contains( key1KeyBeforeMe ) );

        key1KeyBeforeMe.locked = true;
        key1KeyBeforeMe.opensMe = key1KeyBeforeHim;
        DoorScript floor1Door = DoorsManager.Instance.doors1.First( d => d.floorDoor );
        floor1Door.locked = true;
        floor1Door.opensMe = key1KeyMine;

        DoorScript gameDoor = DoorsManager.Instance.doors1.First( d => d.gameDoor );
        // The game door stays lockedForever when level 2 returns below; floor 0 replaces this with
        // an ordinary lock tied to its card key.
        gameDoor.lockedForever = true;

        foreach( KeyScript ks in keys1 ) {
            ks.gameObject.SetActive( ks == key1KeyBeforeHim || ks == key1KeyMine );
        }

        Instantiate( normalKeyPrefabs.OrderBy(random => Random.Range(0f, 1f)).First(), key1KeyBeforeHim.transform, false );
        Instantiate( cardKeyPrefab, key1KeyMine.transform, false );

        if( level == 2 ) { return; }

        // 2

        KeyScript key0KeyMine = keys0.OrderByDescending( k => k.pathFromOperatingRoom.Length ).First();
        DoorScript key0KeyBeforeMe = key0KeyMine.pathFromOperatingRoom.Last();
        KeyScript key0KeyBeforeHim = keys0.OrderBy(random => Random.Range(0f, 1f)).First( k => !k.pathFromOperatingRoom.Contains( key0KeyBeforeMe ) );

        key0KeyBeforeMe.locked = true;
        key0KeyBeforeMe.opensMe = key0KeyBeforeHim;
        gameDoor.lockedForever = false;
        gameDoor.locked = true;
        gameDoor.opensMe = key0KeyMine;

        foreach( KeyScript ks in keys0 ) {
            ks.gameObject.SetActive( ks == key0KeyBeforeHim || ks == key0KeyMine );
        }

        Instantiate( normalKeyPrefabs.OrderBy(random => Random.Range(0f, 1f)).First(), key0KeyBeforeHim.transform, false );
        Instantiate( cardKeyPrefab, key0KeyMine.transform, false );

    }

	void Start () {
        positionKeysAndLockDoors( GameManager.Instance.gameLevel );

    }
	
	void Update () {
	    
	}

}
