/*
 * On Awake, moves this object to one edge of the main orthographic camera's view, pushed outward
 * by offset. Only the axis for that side changes.
 */
using UnityEngine;
using SkyForce;
public class DetectPositionSide : MonoBehaviour {
    [SerializeField]
    private TypeSide typeSide;
    [SerializeField]
    private Vector3 offset;
    private Vector3 pos;
    void Awake()
    {
        SetPosition();
    }
    /// <summary>
    /// Half height is orthographicSize and half width is aspect times that, measured from world
    /// origin without the camera's position. For example, size 6.4 and aspect 0.5625 put the right
    /// edge at x 3.6, so an offset.x of 0.5 gives 4.1.
    /// </summary>
    private void SetPosition()
    {
        pos = transform.position;

        switch (typeSide)
        {
            case TypeSide.Left:
                pos.x = -Camera.main.aspect * Camera.main.orthographicSize - offset.x;
                break;
            case TypeSide.Right:
                pos.x = Camera.main.aspect * Camera.main.orthographicSize + offset.x;
                break;
            case TypeSide.Bottom:
                pos.y = -Camera.main.orthographicSize - offset.y;
                break;
            case TypeSide.Top:
                pos.y = Camera.main.orthographicSize + offset.y; 
                break;
            default:
                break;
        }
        transform.position = pos;
    }
}
