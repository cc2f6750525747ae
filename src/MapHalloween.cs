/*
 * Flashes a light during play: while the game FSM is in its in-game state, time accumulates, and
 * each time it passes timeActive the light turns on and a delayed action turns it off again.
 */
using SkyForce;
using UnityEngine;

public class MapHalloween : MonoBehaviour {
    [SerializeField]
    private GameObject objLight;

    [SerializeField]
    private float timeActive;
    private float time = 0;

    private void Update()
    {
        if (Singleton<GameController>.Instance.fsmController.GameFSM.currentState != Singleton<GameController>.Instance.fsmController.inGameState)
        {
            return;
        }
        time += Time.deltaTime;
        if (time > timeActive)
        {
            time = 0;
           objLight.SetActive(true);
            Helper.StartActionNotUseCorutines(() =>
            {
                objLight.SetActive(false);
            }, 1);
        }
       

    }
}
