/*
 * Cycles the object between waiting at its start position for delayTime seconds and jittering it
 * for duration seconds, counting time in FixedUpdate steps.
 */
using System;
using UnityEngine;

public class ShakePosition : MonoBehaviour
{
    public float delta = 0.1f;
    public float duration = 0.2f;
    public float delayTime = 3f;

    /// <summary>
    /// Remaining seconds of the current wait or shake phase, depending on shaking.
    /// </summary>
    private float time;
    private bool shaking;
    private Vector3 originPos;

    private void Start()
    {
        time = delayTime;
        originPos = transform.position;
    }

    private void Update()
    {

    }

    private void FixedUpdate()
    {
        if (!shaking)
        {
            time -= Time.fixedDeltaTime;
            if (time <= 0)
            {
                shaking = true;
                time = duration;
            }
        }
        else
        {
            time -= Time.fixedDeltaTime;
            // Each axis offset is drawn from 0 to delta around originPos, so the jitter never
            // accumulates and z never moves.
            transform.position = originPos + new Vector3(UnityEngine.Random.Range(0f, delta), UnityEngine.Random.Range(0f, delta), 0);
            if (time <= 0)
            {
                shaking = false;
                time = delayTime;
                // Snaps back so the wait phase starts exactly at the origin.
                transform.position = originPos;
            }
        }
    }

    private void OnDestroy()
    {
        transform.position = originPos;
    }
}
