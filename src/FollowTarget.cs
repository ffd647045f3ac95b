/*
 * Each physics step, eases this object toward target.position + offset with Vector3.SmoothDamp,
 * using smoothSpeed as the smoothing time and carrying velocity between calls.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{
    [Header("Follow Settings")]
    public Transform target;
    public Vector3 offset;

    private Vector3 desiredPosition;
    [Range(0, 1)] public float smoothSpeed = 0.125f;
    private Vector3 velocity = Vector3.zero;

    private void FixedUpdate()
    {
        //Translate

        desiredPosition = target.position + offset;

        transform.position = Vector3.SmoothDamp(transform.position, desiredPosition, ref velocity, smoothSpeed);
    }
}
