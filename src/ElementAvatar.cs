/*
 * Shows one avatar choice and lets the player select it. Init shows the Facebook avatar for id -1,
 * or otherwise the pooled sprite at that index. It shows the selected mark when the id matches the
 * profile's current avatar. It also wires the button to switch the profile to this avatar.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class ElementAvatar : MonoBehaviour
{
    public int idAvatar;

    public Image imgAvatar;
    public GameObject gSelected;
    public Button btnSelect;

    private int countAvatar;

    public void Init(int _idAvatar, System.Action action)
    {
        idAvatar = _idAvatar;

        if (idAvatar == -1)
        {
            imgAvatar.sprite = Singleton<GameManager>.Instance.profileUser.GetAvatarFB();
        }
        else
        {
            imgAvatar.sprite = Singleton<GameManager>.Instance.objectPooler.listAvatar[idAvatar];
        }

        if (idAvatar == Singleton<GameManager>.Instance.profileUser.idAvatar)
        {
            gSelected.SetActive(true);
        }
        else
        {
            gSelected.SetActive(false);
        }

        // Each Init call adds another listener and keeps the earlier ones. Clicking the avatar
        // that is already chosen does nothing. Otherwise the caller's action runs before this
        // cell's mark is set and the profile is changed.
        btnSelect.onClick.AddListener(() =>
        {
            if (idAvatar != Singleton<GameManager>.Instance.profileUser.idAvatar)
            {
                action.Invoke();
                gSelected.SetActive(true);
                Singleton<GameManager>.Instance.profileUser.ChangeAvatar(idAvatar);

                Singleton<UIMainMenuController>.Instance.optionController.uiProfile.SetAvatar();
            }
        });
    }
}
