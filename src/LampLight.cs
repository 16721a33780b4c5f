/*
 * Makes a lamp flicker. It stays dark for 10 to 40 seconds, then plays a burst of 3 to 5 on-off
 * sparkles lasting 2 to 5 seconds in all, then goes dark again. Update switches between the
 * waiting and blinking states through the shared uniTimer.
 */
using UnityEngine;

public class LampLight : MonoBehaviour {

    public Light targetLight;
    public Renderer lampRenderer;
    public Material lampOn;
    public Material lampOff;
    private bool isBlinking = false;

    const float MIN_TIME_OFF = 10f;
    const float MAX_TIME_OFF = 40f;

    const float MIN_TIME_TOTAL_BLINK = 2f;
    const float MAX_TIME_TOTAL_BLINK = 5f;

    const int MIN_SPARKLE_AMOUNT = 3;
    const int MAX_SPARKLE_AMOUNT = 6;
    float[] oneSparkle;
    float[] initSparkle;
    int currentSparkle;

    float uniTimer;

    void OnEnable() {
        lampRenderer.material = lampOff;
        targetLight.enabled = false;
        isBlinking = false;
        uniTimer = Random.Range( MIN_TIME_OFF, MAX_TIME_OFF );
    }

	void Update () {
        if( !isBlinking ) {

            uniTimer -= Time.deltaTime;
            if( uniTimer < 0 ) {

                isBlinking = true;

                float total = Random.Range( MIN_TIME_TOTAL_BLINK, MAX_TIME_TOTAL_BLINK );
                // Integer Random.Range excludes the maximum, so this yields 3, 4 or 5.
                int sparkles = Random.Range( MIN_SPARKLE_AMOUNT, MAX_SPARKLE_AMOUNT );

                oneSparkle = new float[ sparkles ];
                initSparkle = new float[ sparkles ];
                for( int i = 0; i < sparkles; i++ ) {

                    if( i + 1 == sparkles ) {
                        oneSparkle[i] = total;
                    } else {
                        // Each sparkle but the last takes an even share of the remaining time,
                        // varied by up to 20% either way; the last takes whatever is left, so the
                        // durations add up to the original total.
                        float oneTime = total / ( sparkles - i ) * Random.Range(0.8f, 1.2f );
                        total -= oneTime;
                        oneSparkle[i] = oneTime;
                    }

                    // The lit part of each sparkle is 40 to 80 percent of its length.
                    initSparkle[i] = oneSparkle[i] * Random.Range(0.4f, 0.8f);

                }

                currentSparkle = 0;
                uniTimer = initSparkle[currentSparkle];

            }

        } else {

            targetLight.enabled = uniTimer > 0;
            lampRenderer.material = uniTimer > 0 ? lampOn : lampOff;

            uniTimer -= Time.deltaTime;

            // uniTimer runs from initSparkle down past zero to initSparkle minus oneSparkle, lit
            // while positive and dark after. With oneSparkle 1.0 and initSparkle 0.6, the lamp is
            // on for 0.6 s and then off for 0.4 s.
            if( uniTimer < initSparkle[currentSparkle] - oneSparkle[currentSparkle] ) {
                if( currentSparkle + 1 == oneSparkle.Length ) {
                    targetLight.enabled = false;
                    lampRenderer.material = lampOff;
                    isBlinking = false;
                    uniTimer = Random.Range( MIN_TIME_OFF, MAX_TIME_OFF );
                } else {
                    currentSparkle++;
                    uniTimer = initSparkle[currentSparkle];
                }
            }

        }
    }

}
