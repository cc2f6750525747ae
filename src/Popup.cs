/*
 * A single-message popup: Show sets the title and body and whether Android back may close it. Both
 * buttons and the back action go through Hide, which runs the optional callback before hiding.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[SingletonAttribute("Popup/Popup")]
public class Popup : SingletonUICanvasAutoClose<Popup>
{
	[SerializeField]
	private Text title;
	[SerializeField]
	private Text content;
	[SerializeField]
	private Button exitButton;
	[SerializeField]
	private Button confirmButton;
	private Action _onHide;
	private bool enableBackAndroid = true;
	private void Awake()
	{
		base.Awake();
		exitButton.AddListenerWithSound(() => Hide());
		confirmButton.AddListenerWithSound(() => Hide());
		OnBackAndroid = () =>
		{
			if (enableBackAndroid)
			Hide();
		};
	}

	public void Show(string title, string content, bool enableBackAndroid = true)
	{
		this.title.text = title;
		this.content.text = content;
		Show(true);
		// When this is false, the back action is ignored until a later Show turns it back on.
		this.enableBackAndroid = enableBackAndroid;
	}

	public void Hide()
	{
		if (_onHide != null)
			_onHide();
		Show(false);
	}

	/// <summary>
	/// Clearing the callback when the canvas is disabled means a SetOnHide callback lasts until the
	/// next disable.
	/// </summary>
	public override void OnDisableCanvas()
	{
		base.OnDisableCanvas();
		_onHide = null;
	}
	public void SetOnHide(Action callback)
	{
		_onHide = callback;
	}

}
