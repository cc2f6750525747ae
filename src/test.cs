/*
 * Holds one public method that only assigns an app id string to a local variable.
 */
using UnityEngine;

public class test : MonoBehaviour
{
    public void ShowMediationTestSuite()
    {
        var appIdIos = "YOUR_ADMOB_APP_ID";
    }
}
