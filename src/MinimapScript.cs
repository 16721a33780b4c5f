/*
 * Scrolls a minimap opposite to the player's offset from the map center.
 */
using UnityEngine;

public class MinimapScript : MonoBehaviour {

	public float pxForUnityMeter;
	public float mapCenterX;
	public float mapCenterZ;

	private Transform player;
	private RectTransform myRect;

	void OnEnable() {
        
        if( player == null ) {
            player = GameObject.FindGameObjectWithTag( "Player" ).transform;
        }

        myRect = transform as RectTransform;
		
        Update();

	}

    void Update() {

        // World x and z map to UI x and y. With pxForUnityMeter 10 and the player 5 units past
        // mapCenterX, the map moves to x = -50.
        myRect.anchoredPosition = new Vector2( -( player.position.x - mapCenterX ) * pxForUnityMeter, -( player.position.z - mapCenterZ ) * pxForUnityMeter );

    }
}
