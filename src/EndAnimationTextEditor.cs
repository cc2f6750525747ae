/*
 * End stores txt back in the game controller's TextEditorSpaceX pool, then deactivates its object.
 */
using UnityEngine;

public class EndAnimationTextEditor : MonoBehaviour
{
    #region Variable
    public TextEditorSpaceX txt;
    #endregion
    public void End()
    {
        Singleton<GameController>.Instance.poolController.poolTextEditorSpaceX.Store(txt);
        txt.gameObject.SetActive(false);
    }
}
