/*
 * Shows up to two in-game mission rows whose content depends on where the current level falls
 * within its zone. Init must run before ShowMission. It computes levelZone as the current level
 * modulo MaxLevelZone, resets both rows to the in-progress background and hides them, picks icons,
 * and moves the rows for PvP 1vs1 or war. ShowMission is then called with a mission type and a
 * count, and does nothing in endless mode.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;
using System.Collections.Generic;

public class UIMissionIngame : MonoBehaviour
{
    public List<Sprite> listIcon;
    public Sprite bgProgress;
    public Sprite bgComplete;
    public ElementUIMissionIngame elementUIMissionIngame1;
    public ElementUIMissionIngame elementUIMissionIngame2;
    public Vector2 E1Pvp1vs1 = new Vector2(0f, 232f);
    public Vector2 E2Pvp1vs1 = new Vector2(0f, 152f);

    public int levelZone;
    private float tmpTime;

    public void Init()
    {
        int curentLevelSelect = Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect();
        levelZone = curentLevelSelect % Singleton<GameManager>.Instance.dataPlayer.MaxLevelZone;

        elementUIMissionIngame1.imgBG.sprite = bgProgress;
        elementUIMissionIngame2.imgBG.sprite = bgProgress;

        elementUIMissionIngame1.gameObject.SetActive(false);
        elementUIMissionIngame2.gameObject.SetActive(false);

        // With MaxLevelZone 5, level 10 gives 0 and level 14 gives 4. Position 0 puts icon 2 in
        // row one, matching the timer that row shows there. Position 4 sets only row one's icon 0.
        // Every other position sets both rows.
        if (levelZone == 0)
        {
            elementUIMissionIngame1.imgIcon.sprite = listIcon[2];
        }
        else if (levelZone == 4)
        {
            elementUIMissionIngame1.imgIcon.sprite = listIcon[0];
        }
        else
        {
            elementUIMissionIngame1.imgIcon.sprite = listIcon[0];
            elementUIMissionIngame2.imgIcon.sprite = listIcon[1];
        }


        if (Singleton<GameManager>.Instance.profileUser.IsPlayingPvp1vs1OrWar())
        {
            elementUIMissionIngame1.GetComponent<RectTransform>().anchoredPosition = E1Pvp1vs1;
            elementUIMissionIngame2.GetComponent<RectTransform>().anchoredPosition = E2Pvp1vs1;
        }
    }

    public void ShowMission(TypeUIMission typeUIMission, int quantity)
    {
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
        {
            return;
        }

        switch (typeUIMission)
        {
            case TypeUIMission.Kill_All_Enemy:
                {
                    // At zone position 0, row one is used by the timer, so kill progress is not
                    // shown.
                    if (levelZone == 0)
                    {
                        return;
                    }


                    // Counts above the total are ignored. Reaching the total only switches the
                    // background and does not activate the row, so a row that was never shown
                    // stays hidden.
                    if (quantity > Singleton<GameController>.Instance.data.GetTotalEnemyMission())
                    {
                        return;
                    }
                    if (quantity == Singleton<GameController>.Instance.data.GetTotalEnemyMission())
                    {
                        elementUIMissionIngame1.imgBG.sprite = bgComplete;
                    }
                    else
                    {
                        if (!elementUIMissionIngame1.gameObject.activeSelf)
                        {
                            elementUIMissionIngame1.gameObject.SetActive(true);
                        }
                    }
                    elementUIMissionIngame1.txtContend.text = quantity.ToString() + "/" + Singleton<GameController>.Instance.data.GetTotalEnemyMission().ToString();
                    break;
                }

            case TypeUIMission.Complete_Level_In_1_minute:
                {
                    if (levelZone == 0)
                    {
                        // tmpTime accumulates frame time, so the text refreshes about once per
                        // second when this is called every frame.
                        tmpTime += Time.deltaTime;
                        if (tmpTime >= 1f)
                        {
                            tmpTime = 0;
                            if (!elementUIMissionIngame1.gameObject.activeSelf)
                            {
                                elementUIMissionIngame1.gameObject.SetActive(true);
                            }
                            int m = 0;
                            int sc = 0;
                            // quantity is in seconds, so 75 gives sc 15 and m 1.
                            sc = quantity % 60;
                            m = (quantity - sc) / 60;
                            elementUIMissionIngame1.txtContend.text = Helper.FormatTime(m, sc);
                        }
                    }
                    break;
                }

            case TypeUIMission.Repair_All_BaseStation:
                {
                    // Repair progress always uses row two, whatever levelZone is. Matching
                    // TotalStation switches it to the complete background.
                    if (!elementUIMissionIngame2.gameObject.activeSelf)
                    {
                        elementUIMissionIngame2.gameObject.SetActive(true);
                    }
                    if (quantity == Singleton<GameController>.Instance.data.TotalStation)
                    {
                        elementUIMissionIngame2.imgBG.sprite = bgComplete;
                    }
                    elementUIMissionIngame2.txtContend.text = quantity.ToString() + "/" + Singleton<GameController>.Instance.data.TotalStation.ToString();
                    break;
                }
        }
    }
}
