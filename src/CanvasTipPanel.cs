/*
 * Scrolls localized tips leftward across the panel as a ticker, one at a time in list order,
 * wrapping to the first after the last. Setup loads the next tip and places it at the start mark;
 * MoveTip shifts it each frame and calls Setup again once it passes the end mark.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CanvasTipPanel : MonoBehaviour
{
    [SerializeField]
    private Transform objTip;
    [SerializeField]
    private Text txtTip;
    [SerializeField]
    private Transform transPosStart;
    [SerializeField]
    private Transform transPosEnd;
    private float sizeText;
    private int index;
    private int totalShowTip;
    private float posXStart;
    private float posXEnd;
    private Vector3 posStart;
    private int countTip;
    [SerializeField]
    private float speed;
    private Vector3 v3Pos;

    void Start()
    {
        countTip = Singleton<GameManager>.Instance.txtCollection.listTextTips.Count;
        totalShowTip = 0;
        Setup();
    }

    // Update is called once per frame
    protected void Update()
    {
        MoveTip();
    }

    public void Show(bool _isShown, bool isShowAnimation = false)
    {
        if (_isShown)
        {
            Setup();
        }
    }

    void MoveTip()
    {
        v3Pos.x -= speed * Time.deltaTime;
        objTip.localPosition = v3Pos;
        if (v3Pos.x <= posXEnd)
        {
            Setup();
        }
    }

    void Setup()
    {
        // Cycles through the tips: with 3 tips the indices run 0, 1, 2, 0. An empty tip list makes
        // countTip 0, and this modulo then throws.
        index = totalShowTip % countTip;
        totalShowTip++;
        txtTip.text = Localization.Get(Singleton<GameManager>.Instance.txtCollection.listTextTips[index]);
        // Half the rendered width widens both bounds: width 300 with marks at 400 and -400 gives a
        // run from 550 to -550.
        sizeText = txtTip.preferredWidth / 2;
        posXStart = transPosStart.localPosition.x + sizeText;
        posXEnd = transPosEnd.localPosition.x - sizeText;
        posStart = new Vector3(posXStart, objTip.localPosition.y, objTip.localPosition.z);
        objTip.localPosition = posStart;
        v3Pos = objTip.localPosition;
    }
}
