using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the camera it is added to: after a delay, for setShakeTime seconds the local
/// position jitters by up to shakeLevel around where it was, then it is put back.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
    public float shakeLevel = 1f;
    public float setShakeTime = 0.5f;

    private Coroutine routine;
    private Vector3 originPos;
    private bool shaking;

    public void Shake(float delay = 0f)
    {
        StopShake();
        routine = StartCoroutine(DoShake(delay));
    }

    private IEnumerator DoShake(float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        originPos = transform.localPosition;
        shaking = true;
        float endTime = Time.time + setShakeTime;
        while (Time.time < endTime)
        {
            transform.localPosition = originPos + Random.insideUnitSphere * shakeLevel * 0.1f;
            yield return null;
        }
        transform.localPosition = originPos;
        shaking = false;
        routine = null;
    }

    private void StopShake()
    {
        if (routine != null)
        {
            StopCoroutine(routine);
            routine = null;
        }
        if (shaking)
        {
            transform.localPosition = originPos;
            shaking = false;
        }
    }

    private void OnDisable()
    {
        StopShake();
    }
}
