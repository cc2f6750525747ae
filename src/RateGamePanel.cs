/*
 * Runs a star rating prompt whose progress is stored in the "RateGame" PlayerPrefs key. Confirm
 * writes REVIEW_APP_SAVE, while Later, Close and SetData raise the stored count. Each star button
 * fills itself and all stars before it, and Confirm stays disabled until a star is picked.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SkyForce;

public class RateGamePanel : UIPopup
{
    private const int REVIEW_APP_SAVE = 2;
    private const int NUMBER_LAUNCH_GAME_DEFAULT = 0;
    private const int CODE_DIALOG_POP_UP_THANK_FOR_RATE = 99;

    [SerializeField] private Sprite sprStar;
    [SerializeField] private Sprite sprStarDisable;
    [SerializeField] private List<Button> listBtnRate;
    [SerializeField] private Button btnConfirm;
    [SerializeField] private Button btnLater;
    [SerializeField] private Button btnClose;
    private int numberStarSelect;
	// Use this for initialization
	void Start () 
    {
        for (int i = 0; i < listBtnRate.Count; i++)
        {
            // A copy of the loop index, so each listener captures its own star index instead of
            // the shared loop variable.
            int index = i;
            listBtnRate[i].onClick.AddListener(()=>OnClickStar(index));
        }
        btnConfirm.onClick.AddListener(OnClickConfirm);
        btnLater.onClick.AddListener(OnClickLater);
        btnClose.onClick.AddListener(OnClickLater);
        btnConfirm.interactable = false;
	}

    void OnClickStar(int numberStar)
    {
        DisableStar();
        numberStarSelect = numberStar;
        // The index is zero based: clicking the third star (index 2) fills indices 0 to 2.
        for (int i = 0; i <= numberStar; i++)
        {
            listBtnRate[i].GetComponent<Image>().sprite = sprStar;
        }
        btnConfirm.interactable = true;
    }

    void DisableStar()
    {
        for (int i = 0; i < listBtnRate.Count; i++)
        {
            listBtnRate[i].GetComponent<Image>().sprite = sprStarDisable;
        }
    }

    void OnClickConfirm()
    {
        PlayerPrefs.SetInt("RateGame", REVIEW_APP_SAVE);
        Singleton<UIMainMenuController>.Instance.ShowRateGamePanel(false);
        // Only index 4, the fifth star, opens the store page; every rating still gets the
        // thank-you dialog.
        if (numberStarSelect == 4)
        {
            Application.OpenURL("market://details?id=com.rocket.sky.shooter");
        }
        SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Thanks, TypeContentPopup.ThankRate, TypeButtonPopup.Blue, CODE_DIALOG_POP_UP_THANK_FOR_RATE);
    }

    public void OnClickLater()
    {
        Singleton<UIMainMenuController>.Instance.ShowRateGamePanel(false);
        // Later and Close add one to the saved value each time, even past REVIEW_APP_SAVE.
        int numberClickRelearn = PlayerPrefs.GetInt("RateGame", NUMBER_LAUNCH_GAME_DEFAULT);
        numberClickRelearn++;
        PlayerPrefs.SetInt("RateGame", numberClickRelearn);
        EventManager.Instance.Raise(new EventCloseRateGame());
    }

    public void SetData()
    {
        int numberClickRelearn = PlayerPrefs.GetInt("RateGame", NUMBER_LAUNCH_GAME_DEFAULT);
        // Holds the saved value at REVIEW_APP_SAVE once it is there and otherwise adds one: 0
        // becomes 1, 1 becomes 2, 2 stays 2.
        numberClickRelearn = numberClickRelearn == REVIEW_APP_SAVE ? REVIEW_APP_SAVE : numberClickRelearn + 1;
        PlayerPrefs.SetInt("RateGame", numberClickRelearn);
        EventManager.Instance.Raise(new EventCloseRateGame());
    }
}
