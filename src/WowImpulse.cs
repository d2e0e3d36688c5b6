/*
 * Pulses the object's scale up to 10% above and below the scale captured in Start, following a
 * sine wave.
 */
using UnityEngine;

public class WowImpulse : MonoBehaviour {
    float x;
    float startScaleX;
    float startScaleY;
    void Start()
    {
        startScaleX = transform.localScale.x;
        startScaleY = transform.localScale.y;
    }
	
    void Update()
    {
        // Phase advances 8 radians per second, so one full pulse takes about 0.79 seconds.
        x += Time.deltaTime * 8;
        transform.localScale = new Vector3(
            startScaleX + startScaleX * 0.1f * Mathf.Sin(x),
            startScaleY + startScaleY * 0.1f * Mathf.Sin(x),
            startScaleX + startScaleX * 0.1f * Mathf.Sin(x)   );

    }
}
