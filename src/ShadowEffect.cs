using UnityEngine;

/// <summary>
/// Casts a flat copy of the object's sprite, offset and tinted, that follows it each frame.
/// </summary>
public class ShadowEffect : MonoBehaviour
{
    public Vector3 offset = new Vector3(0.3f, -0.3f, 0f);
    public Color shadowColor = new Color(0f, 0f, 0f, 0.5f);

    protected GameObject _shadow;
    private SpriteRenderer _sourceRenderer;
    private SpriteRenderer _shadowRenderer;

    protected virtual void Start()
    {
        Init();
    }

    /// <summary>
    /// Creates the shadow once and shows it again; safe to call more than once.
    /// </summary>
    public void Init()
    {
        if (_shadow == null)
        {
            _shadow = new GameObject(gameObject.name + "_Shadow");
            _shadow.transform.SetParent(transform.parent);
            _sourceRenderer = GetComponent<SpriteRenderer>();
            if (_sourceRenderer != null)
            {
                _shadowRenderer = _shadow.AddComponent<SpriteRenderer>();
                _shadowRenderer.color = shadowColor;
                _shadowRenderer.sortingLayerName = _sourceRenderer.sortingLayerName;
                _shadowRenderer.sortingOrder = _sourceRenderer.sortingOrder - 1;
            }
        }
        _shadow.SetActive(true);
        Follow();
    }

    protected virtual void Update()
    {
        // The sprite is copied every frame so an animated source keeps a matching shadow.
        if (_shadowRenderer != null && _sourceRenderer != null)
        {
            _shadowRenderer.sprite = _sourceRenderer.sprite;
        }
    }

    protected virtual void LateUpdate()
    {
        Follow();
    }

    private void Follow()
    {
        if (_shadow == null)
        {
            return;
        }
        _shadow.transform.position = transform.position + offset;
        _shadow.transform.rotation = transform.rotation;
        _shadow.transform.localScale = transform.localScale;
    }

    private void OnEnable()
    {
        if (_shadow != null)
        {
            _shadow.SetActive(true);
        }
    }

    private void OnDisable()
    {
        if (_shadow != null)
        {
            _shadow.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        if (_shadow != null)
        {
            Destroy(_shadow);
        }
    }
}
