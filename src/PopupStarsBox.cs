/*
 * Popup for a star-box reward. Init sets which claim button is visible, the progress text and the
 * diamond amount. Show re-arms a one-shot claim flag and pushes a close action on GameManager's
 * close stack. Claim advances the saved star-reward progress by one, grants the diamonds, plays
 * the flying-diamond animation and closes. Close pops the stack entry that Show pushed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupStarsBox : UIPopup
{
	public Button btnClaimOn;
	public GameObject gClaimOff;
	public Button btnClose;

	public Text txtQuantity;
	public Text txtDiamond;
	/// <summary>
	/// Set on every Show and cleared by the first Claim, so repeated clicks grant diamonds once per
	/// showing.
	/// </summary>
	bool isClaimed = false;
	IntProfile diamond;

	void Start ()
	{
		btnClose.onClick.AddListener (Close);
		btnClaimOn.onClick.AddListener (Claim);
	}

	public void Init (bool isClaim, string strProgress, int diamond)
	{
		btnClaimOn.gameObject.SetActive (isClaim);
		gClaimOff.SetActive (!isClaim);

		txtQuantity.text = strProgress;
		txtDiamond.text = "x" + diamond;

		if (this.diamond == null) {
			// The IntProfile is created on the first Init; later calls only update its Value.
			this.diamond = new IntProfile (diamond);
		} else {
			this.diamond.Value = diamond;
		}
	}

	public override void Show (bool _isShown, bool isShowAnimation = false)
	{
		base.Show (_isShown, isShowAnimation);
		if (_isShown) {
			isClaimed = true;
			Singleton<GameManager>.Instance.m_objectCloseStack.Push (() => {
				Close ();
			});
		}
	}

	void Claim ()
	{
		if (isClaimed) {
			isClaimed = false;

			int strProgress = Singleton<PlayerDataManager>.Instance.GetProgressStarReward ();
			Singleton<PlayerDataManager>.Instance.SaveProgressStarReward (strProgress + 1);
			Singleton<UIMainMenuController>.Instance.mapLoader.SetProgressRewardStar ();

			// Grants the amount from the latest Init, so Init must run before Claim can be
			// pressed.
			Singleton<GameManager>.Instance.profileUser.AddDiamond (diamond.Value, Analytics.STARSBOX, true);
			StartCoroutine (Helper.RunAniMoveItem (SkyForce.TypeMoveItem.Diamond, txtDiamond.transform.position, Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconDiamond (), 0));
			Close ();
		}
	}

	void Close ()
	{
		Singleton<SoundManager>.Instance.PlayFxSound ("button-click 1");
		// Pops the entry Show pushed; that entry itself calls Close when the stack runs it.
		Singleton<GameManager>.Instance.PopStack ();
		Show (false);
	}
}
