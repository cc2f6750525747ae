/*
 * Button hooks for testing: Post and Get push or pull player data through PlayfabHelper, and
 * OnClickHome asks LoadingManager to load level 1 asynchronously.
 */
using UnityEngine;


public class TestGame : MonoBehaviour
{
    #region Variable
    Quaternion newRotation;
    public Transform g;
    public Rigidbody2D body;
    #endregion  
    
    // FOR TEST BUTTON

    public void Post()
    {
        PlayfabHelper.SyncDataToCloud();
    }

    public void Get()
    {
        PlayfabHelper.SysncDataFromCloud();
    }

    public void OnClickHome()
    {
        Singleton<LoadingManager>.Instance.LoadLevelAsync(1, false, false);
    }

    private void Update()
    {
    }
}
