/*
 * Fades a Text in over one second, holds it at full opacity, fades it out, and deactivates the
 * object once three seconds have accumulated. isShortTime advances time three times faster, so the
 * whole cycle then lasts one second.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimedMessage : MonoBehaviour {

   private Text thisText;
   private Color original;
   private float showTime;
   public bool isShortTime;

    /// <summary>
    /// Each enable restarts the cycle from transparent; only the original colour's RGB is reused.
    /// </summary>
    private void OnEnable() {
        if (thisText == null) {
            thisText = GetComponent<Text>();
        }
        showTime = 0f;
        original = thisText.color;
        thisText.color = new Color(original.r, original.g, original.b, 0f);
    }


   private void Update() {
      float t = (isShortTime) ? 3f * Time.deltaTime : Time.deltaTime;
      showTime += t;

      if (showTime > 3f) {
         gameObject.SetActive(false);
      }

      float v;
      if (showTime <= 1f)
         v = showTime;
      else if (showTime > 1f && showTime < 2f) {
         v = 1f;
      } else {
         v = 3f - showTime;
      }

      thisText.color = new Color(original.r, original.g, original.b, v);
   }
}
