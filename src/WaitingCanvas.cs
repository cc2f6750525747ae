/*
 * Shows a blocking wait overlay with a message. It hides itself after timeout seconds and then
 * runs the optional timeout action. Only one timer is live, because each Show disposes the
 * previous subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

[Singleton("WaitingCanvas")]
public class WaitingCanvas : SingletonUICanvas<WaitingCanvas> {

	[SerializeField]
	private Text text;

	private Action timeoutAction;
	private IDisposable timeoutObservable;

	public void Show(string txt, Action timeoutAction = null, float timeout = 10f) {
		text.text = txt;
		this.Show(true);
		this.timeoutAction = timeoutAction;
		if (this.timeoutObservable != null) this.timeoutObservable.Dispose ();
		timeoutObservable = Observable.Timer(TimeSpan.FromSeconds(timeout)).Subscribe(i => {
			// The action is read first because Hide clears timeoutAction.
			Action action = this.timeoutAction;
			this.Hide();
			if (action != null) action();
		});
	}

	public override void OnDisableCanvas() {
		base.OnDisableCanvas();
		this.timeoutAction = null;
		if (this.timeoutObservable != null) this.timeoutObservable.Dispose ();
	}

	public void Hide() {
		this.Show(false);
		timeoutAction = null;
		if (this.timeoutObservable != null) this.timeoutObservable.Dispose ();
		// Every Hide, including the one from a timeout, also resets this GameManager flag.
		Singleton<GameManager>.Instance.isClickOnlineReward =false;
	}
}
