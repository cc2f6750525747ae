/*
 * Shows a debug toast: a text prefab on this canvas fades in, holds, fades out while rising, then
 * destroys itself, and the same text goes to the Unity console.
 */
using System.Diagnostics;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

[SingletonAttribute("LogUtil", true)]
public class LogUtil : SingletonUICanvas<LogUtil>
{
	[SerializeField]
	private GameObject logPrefab;

	private void Start()
	{
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
    }

	/// <summary>
	/// Because of Conditional, calls to this method are dropped at compile time unless DEBUG_ENABLE
	/// is defined where they are made.
	/// </summary>
	[Conditional("DEBUG_ENABLE")]
	public void MakeToast(string str)
	{
        Show(true);
		GameObject gameObj = GameObject.Instantiate(logPrefab);
		gameObj.transform.SetParent(this.transform, false);
		Text text = gameObj.GetComponent<Text>();
		text.text = str;
		gameObj.SetActive(true);
		text.color = new Color(255, 0, 0, 0);
		text.DOBlendableColor(new Color(255, 0, 0), 0.5f).OnComplete(() =>
		{
			Observable.Timer(System.TimeSpan.FromSeconds(1)).Subscribe((i) =>
			{
				text.DOBlendableColor(new Color(255, 0, 0, 0), 0.6f).OnComplete(() =>
				{
					GameObject.Destroy(gameObj);
				});
			});
		});
		gameObj.transform.DOMoveY(200, 2f).SetRelative();
		UnityEngine.Debug.Log("LogUtil: " + str);
	}

}
