/*
 * Animates water waves by writing a wrapped offset and per-layer scales into the renderer's shared
 * material every frame, which affects every renderer using that material. Start reads the wave
 * speed and base scale from the material once, and Update derives the offset from the time since
 * the level loaded.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public class WaterBasic : MonoBehaviour
    {
        private void Start()
        {
            r = GetComponent<Renderer>();
            mat = r.sharedMaterial;

            waveSpeed = mat.GetVector("WaveSpeed");
            waveScale = mat.GetFloat("_WaveScale");

            // Four layer scales; for example, a waveScale of 1 gives (1, 1, 0.4, 0.45).
            waveScale4 = new Vector4(waveScale, waveScale, waveScale*0.4f, waveScale*0.45f);
        }

        private void Update()
        {
            if (!r)
            {
                return;
            }
            if (!mat)
            {
                return;
            }

            t = Time.timeSinceLevelLoad/20.0f;
            // Repeat wraps the value into [0,1); for example, speed 2, scale 1 and t 0.75 give
            // 1.5, which wraps to 0.5.
            offsetClamped.x = Mathf.Repeat(waveSpeed.x*waveScale4.x*t, 1.0f);
            offsetClamped.y = Mathf.Repeat(waveSpeed.y*waveScale4.y*t, 1.0f);
            offsetClamped.z = Mathf.Repeat(waveSpeed.z*waveScale4.z*t, 1.0f);
            offsetClamped.w = Mathf.Repeat(waveSpeed.w*waveScale4.w*t, 1.0f);

            mat.SetVector("_WaveOffset", offsetClamped);
            mat.SetVector("_WaveScale4", waveScale4);
        }

        private Vector4 waveSpeed;
        private Vector4 waveScale4;
        private Vector4 offsetClamped = Vector4.zero;

        private Renderer r;
        private Material mat;
        private float waveScale;

        private float t;
    }
}
