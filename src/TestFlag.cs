/*
 * Logs in to PlayFab with a fixed custom ID, creating the account if it is missing and requesting
 * the profile's locations. Once login succeeds, it asks the assigned FlagLoader to show the "us"
 * flag; a failed login is logged as JSON.
 */
using Newtonsoft.Json;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

public class TestFlag : MonoBehaviour
{
    public FlagLoader FlagLoader;

    void Start()
    {
        LoginWithCustomIDRequest request = new LoginWithCustomIDRequest

        {
            CustomId = "abc",
            CreateAccount = true,
            InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
            {
                GetPlayerProfile = true,
                ProfileConstraints = new PlayerProfileViewConstraints()
                {
                    ShowLocations = true
                }
            }
        };
        PlayFabClientAPI.LoginWithCustomID(request, (result) =>
        {
            FlagLoader.LoadFlag("us");
        }, (error) =>
        {
            Debug.Log(JsonConvert.SerializeObject(error));
        });
    }
}
