/*
 * Holds references for a level button's locked and opened views.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {

    public GameObject lockedContent;
    public GameObject openedContent;
    public Button targetButton;

}
