/*
 * Runs the aircraft canvas as two tabs, aircraft selection and devices; opening either tab closes
 * the other through UIMainMenuController. The device notification badge is re-evaluated when the
 * canvas shows and when the devices tab closes. Back pops the game's navigation stack and closes
 * both tabs.
 */
using UnityEngine;
using UnityEngine.UI;

public class AircraftController : UICanvas
{
	[SerializeField]
	private Button btnAircraft;

	[SerializeField]
	private GameObject gSelectAircraft;

	[SerializeField]
	private Button btnDevice;

	[SerializeField]
	private GameObject gSelectDevice;

	[SerializeField]
	private Button btnBack;

	[SerializeField]
	private GameObject objNotiDevice;

	public AircraftSelectPanel aircraftSelectPanel { get; set; }

	private void Start()
	{
		btnAircraft.onClick.AddListener(delegate
		{
			ShowAircraftSelectPanel(isShow: true);
		});
		btnDevice.onClick.AddListener(delegate
		{
			ShowCanvasMainDevices(isShow: true);
		});
		btnBack.onClick.AddListener(Back);
	}

	public override void Show(bool _isShown, bool isShowAnimation = false)
	{
		base.Show(_isShown, isShowAnimation);
		if (_isShown)
		{
			CheckDevice();
		}
	}

	/// <summary>
	/// Shows the badge when Helper reports an equip notice; otherwise it hides the badge only if
	/// the badge is active.
	/// </summary>
	private void CheckDevice()
	{
		if (Helper.IsNotiEquipDevice())
		{
			objNotiDevice.SetActive(value: true);
		}
		else if (objNotiDevice.activeSelf)
		{
			objNotiDevice.SetActive(value: false);
		}
	}

	public void Back()
	{
		Singleton<GameManager>.Instance.PopStack();
		Show(_isShown: false);
		ShowAircraftSelectPanel(isShow: false);
		ShowCanvasMainDevices(isShow: false);
	}

	/// <summary>
	/// Each tab opener calls the other only with false, and the false path does not call back, so
	/// the mutual calls cannot recurse endlessly.
	/// </summary>
	public void ShowAircraftSelectPanel(bool isShow)
	{
		if (isShow)
		{
			gSelectAircraft.SetActive(value: true);
			gSelectDevice.SetActive(value: false);
			ShowCanvasMainDevices(isShow: false);
		}
		Singleton<UIMainMenuController>.Instance.OpenAircraftSelectPanel(isShow);
	}

	public void ShowCanvasMainDevices(bool isShow)
	{
		if (isShow)
		{
			gSelectAircraft.SetActive(value: false);
			gSelectDevice.SetActive(value: true);
			ShowAircraftSelectPanel(isShow: false);
			// Opening the devices tab clears the badge; closing the tab runs CheckDevice to decide
			// whether it returns.
			if (objNotiDevice.activeSelf)
			{
				objNotiDevice.SetActive(value: false);
			}
		}
		else
		{
			CheckDevice();
		}
		Singleton<UIMainMenuController>.Instance.uiDevices.ShowCanvasMainDevices(isShow);
	}
}
