/*
 * Shows a web object when it is needed. In boss mode with level 47 selected, it appears at its
 * parent's origin at once. Otherwise the ActiveWeb event turns it on, and Update slides it toward
 * that origin.
 */
using UnityEngine;

public class BGWebSpider : MonoBehaviour
{
    public GameObject web;
    bool isMove;

    private void Start()
    {
        // The listener is registered before the level check, so the event can still start the
        // slide on any level.
        this.RegisterListener(EventID.ActiveWeb, (sender) => ActiveWeb());

        SkyForce.GameMode gameMode = Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect();
        if (gameMode == SkyForce.GameMode.BossMode)
        {
            int currentLevel = Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect();
            if (currentLevel == 47)
            {
                web.transform.localPosition = Vector3.zero;
                web.SetActive(true);
            }
        }

        isMove = false;
    }

    private void Update()
    {
        if (isMove)
        {
            if (!GameController.Instance.isActionIngame)
                return;
            // The web moves at the map controller's move speed per second. While in-game action is
            // off it returns early but keeps isMove set, so the slide resumes afterwards.
            web.transform.localPosition = Vector3.MoveTowards(web.transform.localPosition, Vector3.zero, GameController.Instance.mapController.moveSpeed * Time.deltaTime);
            // The slide ends within 0.2 units of the origin, without snapping the web exactly onto
            // it.
            if (Vector3.Distance(web.transform.localPosition, Vector3.zero) <= 0.2f)
            {
                isMove = false;
            }
        }
    }

    public void ActiveWeb()
    {
        web.SetActive(true);
        isMove = true;
    }


}
