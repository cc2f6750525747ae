/*
 * A confirm popup: ShowPopup fills the title and body, shows the canvas and stores two callbacks.
 * Each button, and the Android back action, hides the popup before running its callback. The exit
 * button and the back action both take the cancel path.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using System;

[SingletonAttribute("Popup/OkCancelPopup")]
public class OkCancelPopup : SingletonUICanvasAutoClose<OkCancelPopup> {
    [SerializeField]
    Text title;
    [SerializeField]
    Text content;
    [SerializeField]
    Button exitButton;
    [SerializeField]
    Button okButton;
    [SerializeField]
    Button cancelButton;

    Action _okAction;
    Action _cancelAction;

    public OkCancelPopup() {

    }

    void Awake()
    {
        // Base setup runs before the listeners and the back handler are attached.
        base.Awake();
        exitButton.onClick.AddListener(() => {
            this.Show(false);
            if(_cancelAction != null) {
                _cancelAction();
            }
        });

        okButton.onClick.AddListener(() => {
            this.Show(false);
            if (_okAction != null) {
                _okAction();
            }
        });

        cancelButton.onClick.AddListener(() => {
            this.Show(false);
            if (_cancelAction != null) {
                _cancelAction();
            }
        });

        OnBackAndroid = () =>
        {
            Show(false);
            if (_cancelAction != null)
            {
                _cancelAction();
            }
        };
    }

    public void ShowPopup(string title, string content, Action okAction, Action cancelAction) {
        this.title.text = title;
        this.content.text = content;
        this.Show(true);
        // Each call replaces both callbacks, so passing null leaves that choice doing nothing but
        // hiding.
        _okAction = okAction;
        _cancelAction = cancelAction;
    }
}
