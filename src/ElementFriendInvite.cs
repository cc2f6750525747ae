/*
 * One row of the invite list, holding a friend's id, name and avatar. Its toggle is read by
 * GetSelected and set by SetSelectInvite, so the invite panel can pick which ids to send.
 */
using UnityEngine;
using UnityEngine.UI;
using AlroRex.Sdk.Helper.FacebookHelper;

public class ElementFriendInvite : MonoBehaviour
{
    [SerializeField] private Toggle toggle;
    [SerializeField] private Image avatar;
    [SerializeField] private Text txtName;
    private string idUser;

    public void SetInfo(string name, string ProfileImageURL, string _idUser)
    {
        txtName.text = name;
        idUser = _idUser;
        Singleton<FbController>.Instance.GetProfilePicture(ProfileImageURL, avatar);
    }

    public bool GetSelected()
    {
        return toggle.isOn;
    }

    public void SetSelectInvite(bool isSelect)
    {
        toggle.isOn = isSelect;
    }

    public string GetIdUser()
    {
        return idUser;
    }
}
