/*
 * Init only stores the character and lobby flag, skipping base initialization.
 */
using UnityEngine;

public class WaveSE1PVP : WaveAE1
{
    public override void Init(Object character, bool isLobby = false)
    {
        this.character = character;
        this.isLooby = isLobby;
    }
}
