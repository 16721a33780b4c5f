/*
 * On enable, shows the minimap floor MinimapManager currently has selected and puts the player
 * marker at that floor image's negated anchored position.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapManager : MonoBehaviour {
	
	public Image mapImage;
	public RectTransform mapPlayer;
    public MinimapManager mmManager;

    void OnEnable () {
        RectTransform currentFloor = mmManager.GetFloor();
		mapImage.sprite = currentFloor.GetComponent<Image>().sprite;
		mapPlayer.anchoredPosition = -1f * currentFloor.anchoredPosition;
	}

}
