/*
 * Returns a one-shot effect to the aircraft panel's pool and deactivates it once it has been
 * enabled longer than timeDestroy seconds. OnEnable restarts the timer so a reused effect gets the
 * full time.
 */
using UnityEngine;

public class StoreFXUpgradeShip : MonoBehaviour
{
    private float tmpTime;
    [SerializeField]
    private float timeDestroy = 1;

    private void OnEnable()
    {
        tmpTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        tmpTime += Time.deltaTime;
        if (tmpTime > timeDestroy)
        {
            tmpTime = 0;
            Singleton<UIMainMenuController>.Instance.aircraftSelectPanel.StoreFX(gameObject);
            gameObject.SetActive(false);
        }
    }
}
