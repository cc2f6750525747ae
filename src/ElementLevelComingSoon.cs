/*
 * Reassigns a level button's single click action to either a coming-soon dialog or a notice about
 * the stars needed for a zone. SetUpLevel only toggles visibility.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class ElementLevelComingSoon : MonoBehaviour
{
    public Button btnSelectLevel;
    public bool isComingSoon = false;
    public void SetComingSoon()
    {
        // Clearing the listeners first means repeated calls, or a switch between the two modes,
        // leave exactly one handler.
        btnSelectLevel.onClick.RemoveAllListeners();
        btnSelectLevel.onClick.AddListener(() =>
        {
            DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.CommingSoon, TypeButtonPopup.Blue, 99);
        });
    }
    public void SetNotEnoughtStar(int currentZone)
    {
        btnSelectLevel.onClick.RemoveAllListeners();
        btnSelectLevel.onClick.AddListener(() =>
        {
            // The first placeholder gets the star requirement for currentZone and the second gets
            // currentZone + 2, so zone 0 shows 2.
            DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.None,
            string.Format(Localization.Get(Singleton<GameManager>.Instance.txtCollection.dictContentPopup[TypeContentPopup.UnlockZone]), ServerConfigManager.Instance.Config.genaralConfig.GetStar(currentZone), (currentZone + 2)), TypeButtonPopup.Blue); ;
        });
    }

    public void SetUpLevel(bool isUnlockLevel)
    {
        this.gameObject.SetActive(isUnlockLevel);
    }
}
