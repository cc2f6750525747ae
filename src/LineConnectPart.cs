/*
 * Animates a line by scrolling its material's main texture horizontally at m_speed units per
 * second.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class LineConnectPart : MonoBehaviour
{
    private const string TEX_OFFSET_PROPERTY = "_MainTex";
    private Renderer m_renderer;

    /// <summary>
    /// Looks up the Renderer once and caches it.
    /// </summary>
    public Renderer renderer
    {
        get
        {
            if (m_renderer == null)
            {
                m_renderer = GetComponent<Renderer>();
            }
            return m_renderer;
        }
    }

    [SerializeField, FormerlySerializedAs("_Speed")]
    private float m_speed = 0.1f;

    private Vector2 m_offset = Vector2.zero;

    void Start()
    {

    }

    void Update()
    {
        m_offset.x += m_speed * Time.deltaTime;

        // Wraps the offset back to 0 after it passes 10; at speed 0.1 that happens after about 100
        // seconds.
        if (m_offset.x > 10)
        {
            m_offset.x = 0;
        }

        // Because sharedMaterial is changed, every renderer using that material scrolls as well.
        renderer.sharedMaterial.SetTextureOffset(TEX_OFFSET_PROPERTY, m_offset);
    }
}
