/*
 * Draws a two-point line beam from this object straight to a point at y 7 that shares the object's
 * x. It scrolls the texture over time to animate the beam. SetPow switches between two width and
 * tiling presets. Setup runs lazily from whichever comes first, Awake or SetPow. The owner must
 * call UpdateLaser every frame, because the component has no Update of its own.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class F3DBeam : MonoBehaviour {
    public float beamScale;
    public float MaxBeamLength;
    public float UVTime;
    public float wPow;
    public float wNormal;

    float animateUVTime;
    private LineRenderer lineRenderer;
    float initialBeamOffset;
    float propMult;
    Vector3 posTarget = Vector3.zero;

    bool isActive;

    void Awake() {
        if (lineRenderer == null) {
            InitLine();
        }
    }

    /// <summary>
    /// Texture tiling is MaxBeamLength times beamScale over 10. For example, a length of 20 with a
    /// scale of 0.25 gives 0.5.
    /// </summary>
    void InitLine() {
        lineRenderer = GetComponent<LineRenderer>();
        // The random start offset keeps several beams from scrolling in step.
        initialBeamOffset = Random.Range(0f, 5f);
        propMult = MaxBeamLength * (beamScale / 10);
        lineRenderer.material.SetTextureScale("_MainTex", new Vector2(propMult, 1));
        posTarget.y = 7;
    }

    /// <summary>
    /// Sets the width and recomputes tiling from the fixed scale for the chosen mode: 0.25 when
    /// powered, 0.15 otherwise. This replaces the beamScale set in the inspector.
    /// </summary>
    public void SetPow(bool isPow) {
        if (lineRenderer == null) {
            InitLine();
        }
        if (isPow) {
            lineRenderer.widthMultiplier = wPow;
            beamScale = 0.25f;
            propMult = MaxBeamLength * (beamScale / 10);
            lineRenderer.material.SetTextureScale("_MainTex", new Vector2(propMult, 1));
        }
        else {
            lineRenderer.widthMultiplier = wNormal;
            beamScale = 0.15f;
            propMult = MaxBeamLength * (beamScale / 10);
            lineRenderer.material.SetTextureScale("_MainTex", new Vector2(propMult, 1));
        }
    }

    /// <summary>
    /// The GameObject is toggled only when the requested state differs from the cached flag, which
    /// starts false.
    /// </summary>
    public void SetActive(bool _isActive) {
        if (isActive != _isActive) {
            isActive = _isActive;
            gameObject.SetActive(_isActive);
        }
    }
    /// <summary>
    /// Re-reads the start position every call, so the beam follows the object while its end keeps a
    /// fixed y.
    /// </summary>
    public void UpdateLaser() {
        posTarget.x = transform.position.x;

        lineRenderer.SetPosition(0, transform.position);
        lineRenderer.SetPosition(1, posTarget);

        animateUVTime += Time.deltaTime;

        // The timer wraps to 0 after one second, so the offset loops from initialBeamOffset up to
        // UVTime more and then jumps back.
        if (animateUVTime > 1) {
            animateUVTime = 0f;
        }
        lineRenderer.material.SetTextureOffset("_MainTex", new Vector2(animateUVTime * UVTime + initialBeamOffset, 0));
    }
}
