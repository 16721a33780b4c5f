/*
 * Shows the floor-1 minimap while the player is above bottomYFloor1 and the floor-0 minimap
 * otherwise, and remembers which floor is shown so GetFloor can return it.
 */
using UnityEngine;

public class MinimapManager : MonoBehaviour {

    #region Singleton
    //----------------------------------------------------------
    private static MinimapManager _instance;

    public static MinimapManager Instance {
        get {
            if( _instance == null ) { _instance = FindObjectOfType<MinimapManager>(); }
            return _instance;
        }
    }
    //========================================================== 
    #endregion

    public GameObject mmFloor1;
    public GameObject mmFloor0;
    private GameObject currentFloor;
    public float bottomYFloor1;
	private Transform player;

    void OnEnable() {

        if( player == null ) {
            player = GameObject.FindGameObjectWithTag( "Player" ).transform;
        }

        // Calling Update right away sets currentFloor on enable, before the first frame, so
        // GetFloor has a floor to return right after activation.
        Update();

    }

    void Update() {

        if( player.position.y > bottomYFloor1 ) {
            Toggle( mmFloor1 );
        } else {
            Toggle( mmFloor0 );
        }

    }

    private void Toggle( GameObject floor ) {

        currentFloor = floor;
        mmFloor1.SetActive( mmFloor1 == floor );
        // Exactly one of the two floor objects is active after this.
        mmFloor0.SetActive( mmFloor0 == floor );

    }

    public RectTransform GetFloor() {
        return currentFloor.transform as RectTransform;
    }

}
