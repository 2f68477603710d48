/*
 * Eases toward the target plus offset each frame and adds a random shake that dies down over
 * unscaled time; nothing moves while isEnable is false.
 */
using UnityEngine;
using TalteBex;

public class TraceCamera : JalnovexBehaviour
{
    [Range(0f, 1f)]
    public float lerpScale = 0.1f;
    public Transform target;
    public Vector3 offset;
    private float shake;
    private float shakeAmount = 0.5f;

    public bool isEnable;

    private void Update()
    {
        if (!isEnable)
            return;

        UpdateLerp();
        UpdateShake();
    }

    private void UpdateLerp()
    {
        if (target == null)
        {
            return;
        }
        // Moves a fixed fraction of the remaining gap each frame, a tenth at 0.1, so the follow
        // speed depends on the frame rate.
        transform.position = Vector3.Lerp(transform.position, target.position + offset, lerpScale);
    }

    public void SetShake(float sec, float amount)
    {
        shake = sec;
        shakeAmount = amount;
    }

    private void UpdateShake()
    {
        if (shake < 0f)
            return;

        // The jitter is scaled by the seconds left times the amount, so it shrinks as shake counts
        // down.
        transform.position = transform.position + Random.insideUnitSphere * shake * shakeAmount;
        shake -= Time.unscaledDeltaTime;
    }
}
