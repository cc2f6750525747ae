/*
 * Scrolls each glow cloud down at speed per second and wraps it back to local y 35.28 once it
 * reaches -35.28, so the layers loop; movement pauses while the map controller's isStopBG is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoveGlowClound : MonoBehaviour {

    [SerializeField]
    private float speed;
    private float posBottomY =-35.28f;
    private Vector3 v3Start = new Vector3(0, 35.28f, 0);
    [SerializeField]
    private List<Transform> listGlowClound;

    private void Update()
    {
        if (Singleton<GameController>.Instance.mapController.isStopBG)
        {
            return;
        }
        for (int i = 0; i < listGlowClound.Count; i++)
        {
            listGlowClound[i].Translate(Vector3.down * speed * Time.deltaTime);
            if (listGlowClound[i].localPosition.y <= posBottomY)
            {
                listGlowClound[i].localPosition = v3Start;
            }
        }
    }
}
