/*
 * Adds to the shadow effect a LineRenderer drawn between a connected object and the shadow. Start
 * attaches it to the shadow behind other "Enemy" sprites, with the given material and width.
 * LateUpdate refreshes both ends after the base update, skipping while conncetObject is null.
 */
using UnityEngine;

public class ShadowEffectZ1 : ShadowEffect
{
    [HideInInspector]
    public LineRenderer myLineRenderer;

    [HideInInspector]
    public GameObject conncetObject;

    [HideInInspector]
    public Material materialLR;

    [SerializeField]
    private float withLR = 0.3f;

    protected override void Start()
    {
        base.Start();
        myLineRenderer = _shadow.AddComponent<LineRenderer>();
        myLineRenderer.sortingLayerName = "Enemy";
        myLineRenderer.sortingOrder = -2;
        myLineRenderer.material = materialLR;
        myLineRenderer.endWidth = withLR;
        myLineRenderer.startWidth = withLR;
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();
        LineRendererMove();
    }

    protected void LineRendererMove()
    {
        if (conncetObject == null)
        {
            return;
        }
        // A new LineRenderer has two positions: index 0 is the connected object and index 1 is the
        // shadow.
        myLineRenderer.SetPosition(1, _shadow.gameObject.transform.position);
        myLineRenderer.SetPosition(0, conncetObject.transform.position);
    }
}
