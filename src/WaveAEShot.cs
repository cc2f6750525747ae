/*
 * Base for the AE shots. Outside the lobby it reads isAELeft from the character as an
 * AEController, and subclasses use it to choose the bullet tag.
 */
using UbhUtilSpace;
using UnityEngine;

public abstract class WaveAEShot : UbhBaseShot
{
    protected bool isAELeft;

    public override void Init(UnityEngine.Object character, bool isLobby = false)
    {
        base.Init(character, isLobby);

        if (isLobby == false)
        {
            try
            {
                AEController aeController = (AEController)character;
                isAELeft = aeController.isAELeft;
            }
            catch (System.Exception e)
            {
                Debug.LogError(character.name + "__Bug wave AE__" + e);
            }
        }
    }
}
