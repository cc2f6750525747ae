/*
 * Menu satellite that, in rotate mode, orbits the select panel's center with the upgrade sprite,
 * its effect on, a tilt of rotationZ and full scale. Otherwise it stays still with the main-menu
 * sprite at 0.7 scale.
 */
using SkyForce;
using UnityEngine;

public class ElementSatelliteMenu : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer spriteRenderer;
    [SerializeField]
    GameObject fx;
    [SerializeField]
    float rotationZ;
    [SerializeField]
    Transform transAnimation;

    bool isRotate = false;
    Vector3 v3Tmp = Vector3.zero;
    public TypeSatellite type;
    // Update is called once per frame
    void Update()
    {
        Move();
    }
    void Move()
    {
        if (!isRotate)
        {
            return;
        }
        // The center is read every frame, so the orbit follows it; at 150 degrees per second, one
        // lap takes 2.4 seconds.
        transform.RotateAround(Singleton<UIMainMenuController>.Instance.satelliteSelectPanel.posCenterShowShip(), Vector3.forward, Time.deltaTime * 150);
    }
    public void Reset()
    {
    }
    public void SetInfo(bool _isRotate)
    {
        isRotate = _isRotate;
        v3Tmp.z = isRotate ? rotationZ : 0f;

        spriteRenderer.sprite = isRotate ? Singleton<UIMainMenuController>.Instance.dataLobby.dataUISatelliteLobbyConfig.imgSatelliteUpgrade[(int)type] : Singleton<UIMainMenuController>.Instance.dataLobby.dataUISatelliteLobbyConfig.imgEnableSatelliteMainMenu[(int)type];
        fx.SetActive(isRotate);
        
        transAnimation.eulerAngles = v3Tmp;
        // RotateAround also turns the object, so its angles are reset here; its position is left
        // where the orbit put it.
        transform.eulerAngles = Vector3.zero;

        if (!isRotate)
        {
             spriteRenderer.gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0f);
        }
        else
        {
            spriteRenderer.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }
}
