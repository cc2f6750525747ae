/*
 * Replaces the serialized collider reference with this object's own BoxCollider2D at Start.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class DestroyArea : UbhMonoBehaviour
{
    [SerializeField, FormerlySerializedAs("_Col")]
    private BoxCollider2D m_col;
    void Start()
    {
        m_col = GetComponent<BoxCollider2D>();
    }
}
