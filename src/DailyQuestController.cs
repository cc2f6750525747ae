/*
 * Builds and refreshes the daily-quest list and its three milestone chests. Init reads the quest
 * config and creates one ElementQuest row per quest that is not yet fully claimed, then refreshes
 * the rows and chest states. Rows that become claimable call back into Swap so that ready rows
 * move to the front of the list. Chest progress is the HomeComing daily-quest count, which every
 * row claim raises, and UpdateGift turns it into a state per chest. Clicking a chest opens a
 * PanelGiftDailyQuest layer, created on first use and reused afterwards, and pushes CloseGift onto
 * the GameManager close stack.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SkyForce;
using Sirenix.OdinInspector;
using DG.Tweening;

public class DailyQuestController : SerializedMonoBehaviour
{
    [SerializeField]
    private GameObject prefabQuest;

    [SerializeField]
    private Transform parent;

    private List<ElementDailyQuestData> listDataDailyQuest;

    private List<ElementQuest> listDailyQuest;

    /// <summary>
    /// One gift list per chest, indexed by chest id; nested lists rely on the Odin serialization
    /// that SerializedMonoBehaviour provides.
    /// </summary>
    public List<List<Gift>> dataGift;

    private PanelGiftDailyQuest panelGiftDailyQuest;
    [SerializeField]
    private Text txtActiveGift;
    /// <summary>
    /// Three objects per chest, stored one after another: chest n uses entries 3n, 3n+1 and 3n+2,
    /// one for each StateGift value.
    /// </summary>
    [SerializeField]
    private GameObject[] stateGift;

    [SerializeField]
    private Button[] btnGift;
    [SerializeField]
    private Image bar;

    /// <summary>
    /// Per chest, true while SetStateGift last put it in the CLAIM state; it is passed to the panel
    /// to decide whether the claim button shows.
    /// </summary>
    private bool[] isClaimGift;

    /// <summary>
    /// Number of rows created; listDailyQuest holds exactly this many, and the row loops use it as
    /// their bound.
    /// </summary>
    private int count;

    public void Init()
    {
        count = 0;
        listDataDailyQuest = GameManager.Instance.dailyQuestDataConfig.listData;

        listDailyQuest = new List<ElementQuest>();
        bool isClaimed = false;
        for (int i = 0; i < listDataDailyQuest.Count; i++)
        {
            isClaimed = PlayerDataManager.Instance.IsClamedDailyQuest(listDataDailyQuest[i].typeQuest);
            // Fully claimed quests get no row; id is the row's position in listDailyQuest, taken
            // before count advances.
            if (!isClaimed)
            {
                int id = count;
                ElementQuest elementQuest = (Instantiate(prefabQuest, parent)).GetComponent<ElementQuest>();
                // The row is added before its Init runs, because Init may call Swap(id), which
                // needs the row already at index id.
                listDailyQuest.Add(elementQuest);
                elementQuest.Init(listDataDailyQuest[i], id);
                count++;

            }
        }
        // UpdateQuest reaches UpdateGift while isClaimGift is still null, so SetStateGift skips
        // its bookkeeping here; InitGift then allocates the array and calls UpdateGift again.
        UpdateQuest();
        InitGift();
    }

    private void InitGift()
    {
        isClaimGift = new bool[btnGift.Length];
        for (int i = 0; i < btnGift.Length; i++)
        {
            // Copy of i, so each listener captures its own chest index.
            int id = i;
            isClaimGift[id] = false;
            btnGift[i].onClick.AddListener(() =>
            {
                OnClickGift(id);
            }
            );
        }
        UpdateGift();
    }


    public void UpdateGift()
    {

        bool isClaim = false;
        int quantity = PlayerDataManager.Instance.GetDailyQuest(TypeDailyQuest.HomeComing);
        // The fill is the count over 30, the last threshold; for example, 12 gives 0.4. Unity
        // clamps fillAmount, so counts above 30 show a full bar.
        bar.fillAmount = ((float)quantity) / ((float)30);
        int id = 0;
        txtActiveGift.text = string.Format(Localization.Get("lb_gift_dailyquest"), quantity);
        // Chest 0 opens at 5, chest 1 at 15 and chest 2 at 30. With a count of 12, chest 0 is
        // CLAIM or CLAIMED according to its stored flag, and chests 1 and 2 stay INFO.
        if (quantity >= 5)
        {
            isClaim = PlayerDataManager.Instance.IsClamedGiftDailyQuest(id);
            if (isClaim)
            {
                SetStateGift(0, StateGift.CLAIMED);
            }
            else
            {
                SetStateGift(0, StateGift.CLAIM);
            }
        }
        else
        {
            SetStateGift(0, StateGift.INFO);
        }
        id = 1;
        if (quantity >= 15)
        {
            isClaim = PlayerDataManager.Instance.IsClamedGiftDailyQuest(id);
            if (isClaim)
            {
                SetStateGift(1, StateGift.CLAIMED);
            }
            else
            {
                SetStateGift(1, StateGift.CLAIM);
            }
        }
        else
        {
            SetStateGift(1, StateGift.INFO);
        }
        id = 2;
        if (quantity >= 30)
        {
            isClaim = PlayerDataManager.Instance.IsClamedGiftDailyQuest(id);
            if (isClaim)
            {
                SetStateGift(2, StateGift.CLAIMED);
            }
            else
            {
                SetStateGift(2, StateGift.CLAIM);
            }
        }
        else
        {
            SetStateGift(2, StateGift.INFO);
        }
    }
    public void Show(bool isShow)
    {
        if (isShow)
        {
            AlroRex.Sdk.Services.Manager.SdkManager.Instance.AdsManager.RegisterInterstitialListener(null, null, null, onAdReward);
            parent.localPosition = Vector3.zero;
            // The reset flag asks for one refresh after a daily reset; clearing it stops the
            // refresh from repeating on later shows.
            if (GameManager.Instance.isResetDailyQuest)
            {
                UpdateQuest();
                GameManager.Instance.isResetDailyQuest = false;
            }
            // Active rows pop in one after another, 0.1 s apart by list position.
            for (int i = 0; i < count; i++)
            {
                if (listDailyQuest[i].gameObject.activeInHierarchy)
                    listDailyQuest[i].SetAnimLeft(i * 0.1f);
            }
        }
        gameObject.SetActive(isShow);
    }

    public void UpdateQuest()
    {
        for (int i = 0; i < count; i++)
        {
            listDailyQuest[i].ShowDataMissionDailyQuest();
        }
        UpdateGift();
    }

    /// <summary>
    /// The error code is not examined; each call counts one video toward the Video quest and
    /// redraws the rows but not the chests.
    /// </summary>
    private void onAdReward(int error)
    {
        Analytics.LogClickVideo(Analytics.video_daily_quest);
        GameManager.Instance.profileUser.UpdateDailyQuest(TypeDailyQuest.Video, 1);
        for (int i = 0; i < count; i++)
        {
            listDailyQuest[i].ShowDataMissionDailyQuest();
        }
    }

    /// <summary>
    /// Moves the row at index to the front and shifts the rows before it down by one, raising their
    /// id so each id keeps matching its list index. For example, [A,B,C] with Swap(2) becomes
    /// [C,A,B] with ids 0, 1 and 2. An index of 0 or below does nothing.
    /// </summary>
    public void Swap(int index)
    {
        if (index > 0)
        {
            ElementQuest elementQuest = listDailyQuest[index];
            elementQuest.id = 0;
            for (int i = index; i > 0; i--)
            {
                listDailyQuest[i] = listDailyQuest[i - 1];
                listDailyQuest[i].id++;
            }
            listDailyQuest[0] = elementQuest;
        }
    }

    private void OnClickGift(int id)
    {
        ShowGift(id);
    }

    private void ShowGift(int id)
    {
        // The waiting overlay covers the layer creation; both branches hide it once the panel
        // shows the gifts.
        SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
        // Pairs with PanelGiftDailyQuest.Close, which pops this entry.
        GameManager.Instance.m_objectCloseStack.Push(CloseGift);
        if (panelGiftDailyQuest == null)
        {
            // Only the first click creates the layer; the callback stores the panel so later
            // clicks reuse it.
            Singleton<UIMainMenuController>.Instance.CreateLayer("UI/UIQuest/CanvasGiftDailyQuest", delegate (GameObject obj)
            {
                panelGiftDailyQuest = obj.GetComponent<PanelGiftDailyQuest>();
                panelGiftDailyQuest.ShowGift(dataGift[id], isClaimGift[id], id);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }, false);
        }
        else
        {
            panelGiftDailyQuest.ShowGift(dataGift[id], isClaimGift[id], id);
            SingletonUICanvas<WaitingCanvas>.Instance.Hide();
        }
    }

    private void CloseGift()
    {
        if (panelGiftDailyQuest != null)
        {
            panelGiftDailyQuest.Close();
        }
    }

    private void SetStateGift(int id, StateGift state)
    {
        stateGift[id * 3].SetActive(false);
        stateGift[id * 3 + 1].SetActive(false);
        stateGift[id * 3 + 2].SetActive(false);

        // Null only during the first UpdateGift pass from Init, before InitGift allocates the
        // array.
        if (isClaimGift != null)
        {
            if (state == StateGift.CLAIM)
            {
                isClaimGift[id] = true;
            }
            else
            {
                isClaimGift[id] = false;
            }
        }
        // The state's integer value picks the offset inside the chest's group of three; for chest
        // 2 that is one of entries 6, 7 and 8.
        stateGift[id * 3 + (int)state].SetActive(true);

    }

    /// <summary>
    /// Refreshes only the label after a language change; the chest states and the bar are left as
    /// they are.
    /// </summary>
    public void UpdateUILocalize()
    {
        int quantity = PlayerDataManager.Instance.GetDailyQuest(TypeDailyQuest.HomeComing);
        txtActiveGift.text = string.Format(Localization.Get("lb_gift_dailyquest"), quantity);
    }
}
