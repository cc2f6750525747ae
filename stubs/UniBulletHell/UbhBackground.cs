// Replacement for UniBulletHell UbhBackground: scrolls its renderer's main texture while enabled.
using UnityEngine;

public class UbhBackground : UbhMonoBehaviour
{
    public float m_speed = 0.1f;
    private float m_offset;

    private void Update()
    {
        Renderer r = GetComponent<Renderer>();
        if (r == null || r.sharedMaterial == null)
        {
            return;
        }
        m_offset = Mathf.Repeat(m_offset + m_speed * UbhTimer.instance.deltaTime, 1f);
        r.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(0f, m_offset));
    }
}
