/*
 * Shakes this object's local position with Perlin noise for a set time after Shake is called, then
 * eases it back to the position recorded at Start.
 */
using UnityEngine;

public class ShakeCameraScript : MonoBehaviour
{

    private Vector2 perlinVector;
    private float perlinTracker;

    private Vector3 startPos;

    //the rate at which the shaking will be
    private float speed = 0.12f;

    //how much to shake from the original position
    private float shakeIntensity = 1.5f;

    //duration the shake lasts
    private float duration = 0.2f;

    //has it reseted
    private bool resetted = true;

    void Start()
    {
        startPos = transform.localPosition;
    }

    void Update()
    {
        if (resetted)
            return;

        duration -= Time.deltaTime;

        if (duration > 0)
        {
            // Each axis samples the noise along a different line and subtracts 0.5, giving offsets
            // of roughly -0.5 to 0.5 that are scaled by shakeIntensity.
            perlinVector = new Vector2(Mathf.PerlinNoise(perlinTracker, 0) - 0.5f, Mathf.PerlinNoise(0, perlinTracker) - 0.5f);
            perlinTracker += speed;

            transform.localPosition = startPos + new Vector3(perlinVector.x, perlinVector.y, 0) * shakeIntensity;
        }
        else
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, startPos, 10 * Time.deltaTime);

            // Once the object is within 0.01 of the start position the shake ends, and Update
            // skips all work until the next Shake.
            if (Vector3.Distance(transform.localPosition, startPos) < 0.01f)
            {
                resetted = true;
            }
        }
    }

    public void Shake(float inputDuration)
    {
        duration = inputDuration;
        resetted = false;
    }


}
