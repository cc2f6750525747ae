/*
 * One tab button in the bottom bar run by TabViewController. InitConstant wires up the button,
 * icon, label key and starting width. A click only asks the controller to scroll to this tab; the
 * controller then calls OnBeChoose or OnBeUnChoose on every element, which plays "TapOut" or
 * "TapIn". SetEvent and OnBeChoose are overridable hooks for subclasses such as
 * TabViewButtonEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TabViewButtonElement : MonoBehaviour
{
    #region Variable
    [SerializeField]
    public Button btnClicker;

    public Image imgIcon;

    [SerializeField]
    private RectTransform transIcon;
    [SerializeField]
    private RectTransform recTransform;

    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private UILocalize uiNameTap;

    public GameObject ojbNoti;
    public GameObject bgNoti;
    [SerializeField]
    private int index;

    /// <summary>
    /// Fixed at twice the default width when InitConstant runs, so 120 gives 240; a later
    /// SetDefaultWidth does not change it.
    /// </summary>
    private float choosedWidthValue;

    /// <summary>
    /// Static, so one value is shared by every element.
    /// </summary>
    public static float defaultWidthValue = 120;

    private bool isBeChoosed = false;

    private TabViewController tabVewController;

    private bool isStart = false;
    #endregion

    #region SetAction 
    public void InitConstant(int index, Sprite sprIcon, TabViewController controller)
    {
        this.index = index;
        tabVewController = controller;
        imgIcon.sprite = sprIcon;

        recTransform = GetComponent<RectTransform>();

        btnClicker.onClick.AddListener(OnClickButton);
        choosedWidthValue = defaultWidthValue * 2;

        // Set here so the first select or unselect after init plays its animation; the else
        // branches in OnBeChoose and OnBeUnChoose run only when called before InitConstant.
        isStart = true;
        if (index == tabVewController.defaultCusor)
        {           
            recTransform.sizeDelta = new Vector2(choosedWidthValue, recTransform.sizeDelta.y);
        }
        else
        {          
            recTransform.sizeDelta = new Vector2(defaultWidthValue, recTransform.sizeDelta.y);
        }

        // index must be a valid position in the controller's NameOfLabs array.
        uiNameTap.key = controller.NameOfLabs[index];
    }

    public static void SetDefaultWidth(float width)
    {
        defaultWidthValue = width;
    }


    public void InitState()
    {

    }

    private void OnClickButton()
    {
        tabVewController.OnChooseElementFromSelection(index);
    }

    public virtual void OnBeChoose()
    {
        if (isStart)
        {
            if (!animator.enabled) animator.enabled = true;
            animator.Play("TapOut");
        }          
        else
            isStart = true;
    }

    public void OnBeUnChoose()
    {
        if (isStart)
        {
            if (!animator.enabled) animator.enabled = true;
            animator.Play("TapIn");
        }        
        else
            isStart = true;
    }

    /// <summary>
    /// Only bgNoti is toggled, and a missing bgNoti is skipped.
    /// </summary>
    public void ActiveNoti(bool isActive)
    {
        if (bgNoti != null) bgNoti.SetActive(isActive);
    }
    public virtual void SetEvent(bool isActive)
    {

    }
    #endregion
}
