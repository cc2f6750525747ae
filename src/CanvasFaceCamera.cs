/*
 * Keeps this object's local position fixed at its Start value and turns it to face world back
 * (negative Z) with world up, once some camera has been found.
 */
using UnityEngine;

public class CanvasFaceCamera : MonoBehaviour
{
    private Camera m_Camera;
    private Transform parent;
    private float yPos;
    private Vector3 remmberLocalPos;

    private void Awake()
    {
        parent = transform.parent;
        yPos = transform.localPosition.y;
    }
    // Use this for initialization
    void Start()
    {
        remmberLocalPos = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_Camera == null)
        {
            // The camera only gates the per-frame work. The lookup is retried every frame, and the
            // frame it succeeds still returns before facing.
            m_Camera = FindObjectOfType<Camera>();
            return;
        }
        transform.LookAt(transform.position + Vector3.back, Vector3.up);
        transform.localPosition = remmberLocalPos;
    }
}
