/*
 * Builds the invite list from a Facebook friends list and sends the ticked ids through
 * FacebookController. Rows are kept and reused between fills, and DisableAllElement hides them
 * along with the invite and select-all controls. The invite click reads only rows that are both
 * active and ticked, so hidden rows never reach the invite.
 */
using AlroRex.Sdk.Helper.FacebookHelper;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InviteFriendPanel : MonoBehaviour
{
    public Transform transContents;
    public ElementFriendInvite elementFriendInvite;
    [SerializeField] private Button btnInvite;
    [SerializeField] private Toggle toggleSelectAll;
    private List<ElementFriendInvite> listElementFriendInvite = new List<ElementFriendInvite>();
    /// <summary>
    /// Rebuilt on every invite click, so it holds only the latest selection.
    /// </summary>
    private List<string> listIdUserInvite = new List<string>();

    private void Start()
    {
        btnInvite.onClick.AddListener(OnClickInviteFriend);
        // The delegate passes the toggle itself, so the handler reads its new isOn state.
        toggleSelectAll.onValueChanged.AddListener(delegate { ToggleValueChanged(toggleSelectAll); });
    }
    public void ShowFriendInvite (List<FbUserInfo> listFriends)
    {
        int length = listFriends.Count;
        // The controls hidden by DisableAllElement are turned back on with each fill.
        btnInvite.gameObject.SetActive(true);
        toggleSelectAll.gameObject.SetActive(true);
        // Reuse path: rows are filled by index, and more rows are made when the new list is longer
        // than the rows already made.
        if(listElementFriendInvite.Count > 0)
        {
            for (int i = 0; i < length; i++)
            {
                // For example with 3 rows made and 5 friends, indices 0 to 2 reuse rows and 3 and
                // 4 create and add new ones.
                ElementFriendInvite ele = i < listElementFriendInvite.Count ? listElementFriendInvite[i] : Instantiate(elementFriendInvite, transContents);
                if (i >= listElementFriendInvite.Count) listElementFriendInvite.Add(ele);
                ele.SetInfo(listFriends[i].Name, listFriends[i].ProfileImageURL, listFriends[i].Id);
                ele.gameObject.SetActive(true);
            }
        }
        else
        {
            // First fill: every row is created, and new rows are active from creation.
            for (int i = 0; i < length; i++)
            {
                ElementFriendInvite element = Instantiate(elementFriendInvite, transContents);
                element.SetInfo(listFriends[i].Name, listFriends[i].ProfileImageURL, listFriends[i].Id);
                listElementFriendInvite.Add(element);
            }
        }
    }

    /// <summary>
    /// Hiding rows, not destroying them, keeps them for reuse and excludes them from the invite
    /// through the activeSelf check.
    /// </summary>
    public void DisableAllElement()
    {
        for (int i = 0; i < listElementFriendInvite.Count; i++)
        {
            listElementFriendInvite[i].gameObject.SetActive(false);
        }
        btnInvite.gameObject.SetActive(false);
        toggleSelectAll.gameObject.SetActive(false);
    }

    private void OnClickInviteFriend()
    {
        listIdUserInvite = new List<string>();
        for (int i = 0; i < listElementFriendInvite.Count; i++)
        {
            // Rows must be active as well as ticked, since select-all also ticks hidden rows.
            if(listElementFriendInvite[i].gameObject.activeSelf && listElementFriendInvite[i].GetSelected())
            {
                listIdUserInvite.Add(listElementFriendInvite[i].GetIdUser());
            }
        }
        Singleton<GameManager>.Instance.facebookController.InviteFriends(listIdUserInvite);
    }

    /// <summary>
    /// Sets every row, hidden ones included, to the select-all state.
    /// </summary>
    void ToggleValueChanged(Toggle change)
    {
        for (int i = 0; i < listElementFriendInvite.Count; i++)
        {
            listElementFriendInvite[i].SetSelectInvite(change.isOn);
        }
    }
}
