/*
 * Spins the object about z by speedRotation degrees per frame.
 */
using UnityEngine;

public class RotationObject : MonoBehaviour
{
    public float speedRotation;

    void Update()
    {
        transform.Rotate(Vector3.forward * speedRotation);
    }
}
