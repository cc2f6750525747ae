/*
 * Builds and shows the list of progress quests the player has not claimed. Init creates one
 * ElementQuest for each unclaimed quest in the config and numbers them from 0 in creation order.
 * count holds how many were made. Show resets the list position, refreshes every element and
 * staggers their slide-in animation. Swap moves one element to the front and renumbers the ones it
 * passes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProgressQuestController : MonoBehaviour
{
    [SerializeField] private GameObject prefabQuest;
    [SerializeField] private Transform parent;
    private List<ElementProgressQuestData> listDataProgressQuest;
    private List<ElementQuest> listprogressQuest;
    private int count;

    public void Init()
    {
        count = 0;

        listDataProgressQuest = Singleton<GameManager>.Instance.progressQuestDataConfig.listData;

        listprogressQuest = new List<ElementQuest>();
        bool isCompleted = false;
        for (int i = 0; i < listDataProgressQuest.Count; i++)
        {
            // Claimed quests are skipped, so element ids and list positions count only unclaimed
            // quests.
            isCompleted = Singleton<PlayerDataManager>.Instance.IsClamedProgressQuest(listDataProgressQuest[i].typeQuest);
            if (isCompleted == false)
            {
                int _id = count;
                ElementQuest elementQuest = Instantiate(prefabQuest, parent).GetComponent<ElementQuest>();
                listprogressQuest.Add(elementQuest);
                elementQuest.Init(listDataProgressQuest[i], _id);
                count++;
            }
        }
    }

    public void Show(bool isShow)
    {

        if (isShow)
        {
            parent.localPosition = Vector3.zero;
            gameObject.SetActive(true);
            // Every element is refreshed before the second loop checks activeInHierarchy. Element
            // i starts its animation after i × 0.1 seconds, for example 0.3 seconds for the
            // fourth.
            for (int i = 0; i < count; i++)
            {
                listprogressQuest[i].ShowDataMissionProgressQuest();
            }
            for (int i = 0; i < count; i++)
            {
                if (listprogressQuest[i].gameObject.activeInHierarchy)
                    listprogressQuest[i].SetAnimRight(i * 0.1f);
            }

        }
        // When hiding, this is the only step. When showing, the object was already activated above
        // so that the refresh runs on an active object.
        gameObject.SetActive(isShow);
    }

    public void Swap(int index)
    {
        // For example, index 2 moves element 2 to slot 0 with id 0. It shifts the old elements 0
        // and 1 to slots 1 and 2 and adds one to each of their ids, so ids that matched slots
        // still match. Index 0 or less leaves the list unchanged.
        if (index > 0)
        {
            var elementQuest = listprogressQuest[index];
            elementQuest.id = 0;
            for (int i = index; i > 0; i--)
            {
                listprogressQuest[i] = listprogressQuest[i - 1];
                listprogressQuest[i].id++;
            }
            listprogressQuest[0] = elementQuest;
        }
    }
}
