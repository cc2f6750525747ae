/*
 * Lobby preview of an SE that, while enabled, shoots and moves back and forth between the
 * GameManager side markers. While disabled, it turns its bullets off every frame instead of
 * moving.
 */
using UnityEngine;
using SkyForce;

public class ElementSEMainMenu : MonoBehaviour
{
    public SELobby seLobby;
    bool isMove = false;
    bool isMoveR = true;
    float offsetX = 1f;
    // Start is called before the first frame update
    void Start()
    {
        seLobby.InitInfor();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isMove)
        {
            seLobby.DisableBullet();
            return;
        }
        seLobby.Shoot();
        Move();
    }
    public void SetInfo(bool _isMove)
    {
        isMove = _isMove;
        // Each call restarts the patrol heading right.
        isMoveR = true;
    }
    void Move()
    {
        if (isMoveR)
        {
            transform.Translate(Vector3.right * Singleton<GameManager>.Instance.dataPlayer.speedSE * Time.deltaTime);
            // Turns back offsetX inside each marker: with the right marker at x = 5, the preview
            // turns once x passes 4.
            if (transform.position.x > Singleton<GameManager>.Instance.tranSideRight.position.x - offsetX)
            {
                isMoveR = false;
            }
        }
        else
        {
            transform.Translate(Vector3.left * Singleton<GameManager>.Instance.dataPlayer.speedSE * Time.deltaTime);
            if (transform.position.x < Singleton<GameManager>.Instance.tranSideLeft.position.x + offsetX)
            {
                isMoveR = true;
            }
        }
    }
}
