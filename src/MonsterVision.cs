/*
 * Tests whether the player's renderer, or a body's hitboxes, can be seen from a camera on the
 * monster, with the view narrowed by the player's stealth.
 */
using UnityEngine;

public class MonsterVision : MonoBehaviour {
    private Camera myEyes;
    private Renderer playerHead;

    void OnEnable() {
        myEyes = GetComponent<Camera>();
        playerHead = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<Renderer>();

        // Each stealth level removes a tenth of the viewport width from the right: level 3 leaves
        // a width of 0.7.
        myEyes.rect = new Rect(0f, 0f, 1f - 0.1f * PlayerMovement.Instance.stealthLevel, 1f); //закрываем часть обзора зависимости от текущей скрытности
    }

    public bool CheckForPlayer(bool ignoreHideouts = false) {
        // Runs setup again when a check comes before OnEnable has assigned the camera.
        if (!myEyes) { OnEnable(); } //костылиииии

        return playerHead.IsVisibleFrom(myEyes);
    }

    public bool CheckForBody(Renderer bodyRenderer, Transform bodyParts) {
        if (!myEyes) { OnEnable(); } //костылиииии

        return bodyRenderer.IsAnyHitBoxVisibleFrom(myEyes, bodyParts);
    }
}
