/*
 * Hooks the win screen's replay button to the ingame UI's replay action.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIWinController : MonoBehaviour
{
    public Button btReplay;

    public void Init()
    {
        btReplay.onClick.AddListener(Singleton<UIIngame>.Instance.Replay);
    }
}
