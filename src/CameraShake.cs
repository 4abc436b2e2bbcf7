/*
 * Jitters its object by up to shakeAmount on x and y each frame for shakeDuration seconds after
 * ShakeCamera is called, then puts it back at the position captured in Start.
 */
using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public float shakeDuration = 0.3f;
    public float shakeAmount = 0.7f;

    Vector3 startPosition;

    private void Start()
    {
        // Captured once, so every shake ends at this point, even if the object was moved elsewhere
        // in between.
        startPosition = transform.position;
    }

    public void ShakeCamera()
    {
        StartCoroutine(Shake());
    }

    IEnumerator Shake()
    {
        float endTime = Time.time + shakeDuration;
        while (Time.time < endTime)
        {
            transform.position = startPosition + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
            yield return null;
        }
        transform.position = startPosition;
    }
}
