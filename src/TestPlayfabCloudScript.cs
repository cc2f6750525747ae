/*
 * Exercises PlayFab calls by hand through PlayfabHelper and PlayFabClientAPI. Each test method
 * first logs in with a fixed custom ID, creating the account if it is missing, and only in the
 * success callback makes one call: an avatar, name or point update, a leaderboard read, the server
 * time, or a cloud script function. Results and errors are written to the Unity log.
 * do_fakeAccount creates a numbered series of accounts in sequence, starting each one only after
 * the previous one has succeeded or failed. Max sets where the series stops.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class TestPlayfabCloudScript : MonoBehaviour
{
    /// <summary>
    /// Last index of the fake-account series; _next stops once i reaches it.
    /// </summary>
    int Max = 10;

    void Start()
    {
        // Only this test runs; you reach the others by changing this call.
        test9_GetSessionInfo();
    }

    void testCase1_UpdateAvatar()
    {
        PlayfabHelper.LoginPlayfabWithCustomId("test1", true, (result) =>
        {
            Debug.Log("Login success");
            // Runs inside the login callback because the update needs a logged-in session.
            UpdateAvatar("avatar20");
        }, error =>
        {
            Debug.Log("Login failed");
            Debug.Log(error.ErrorMessage);
        });
    }

    void test2_UpdateName()
    {
        PlayfabHelper.LoginPlayfabWithCustomId("test1", true, (result) =>
        {
            Debug.Log("Login success");
            UpdateName("peter");
        }, error =>
        {
            Debug.Log("Login failed");
            Debug.Log(error.ErrorMessage);
        });
    }

    void test3_UpdatePvpPoint()
    {
        PlayfabHelper.LoginPlayfabWithCustomId("test5", true, (result) =>
        {
            Debug.Log("Login success");
            UpdatePvpPoint(101);
        }, error =>
        {
            Debug.Log("Login failed");
            Debug.Log(error.ErrorMessage);
        });
    }

    void test4_LeaderBoard()
    {
        PlayfabHelper.LoginPlayfabWithCustomId("test1", true, (loginResult) =>
        {
            var request = new GetLeaderboardRequest();
            request.StatisticName = "PvpPoint";
            request.MaxResultsCount = 10;

            // Asks the server to fill each entry's Profile with display name, avatar URL and
            // locations; the logging loop reads Locations[0], so every returned entry needs at
            // least one location.
            request.ProfileConstraints = new PlayerProfileViewConstraints();
            request.ProfileConstraints.ShowDisplayName = true;
            request.ProfileConstraints.ShowAvatarUrl = true;
            request.ProfileConstraints.ShowLocations = true;
            // With MaxResultsCount 10, this asks for at most ten entries beginning at position 25
            // instead of from the top.
            request.StartPosition = 25;

            PlayFabClientAPI.GetLeaderboard(request,
                (result) =>
                {
                    for (int i = 0; i < result.Leaderboard.Count; i++)
                    {
                        PlayerLeaderboardEntry rank = result.Leaderboard[i];
                        Debug.Log(rank.Position + " " + rank.DisplayName + " " + rank.StatValue + " " +
                                  rank.Profile.Locations[0].CountryCode.ToString() + " " + rank.Profile.AvatarUrl);
                    }
                }, (error) => { Debug.Log(error); });
        }, error => { });
    }

    void test5_LeaderBoardAroundUser()
    {
        PlayfabHelper.LoginPlayfabWithCustomId("test1", true, (loginResult) =>
        {
            // Returns up to ten entries around the logged-in player's own rank, not from a fixed
            // start.
            var request = new GetLeaderboardAroundPlayerRequest();
            request.StatisticName = "PvpPoint";
            request.MaxResultsCount = 10;

            request.ProfileConstraints = new PlayerProfileViewConstraints();
            request.ProfileConstraints.ShowDisplayName = true;
            request.ProfileConstraints.ShowAvatarUrl = true;
            request.ProfileConstraints.ShowLocations = true;

            PlayFabClientAPI.GetLeaderboardAroundPlayer(request,
                (result) =>
                {
                    for (int i = 0; i < result.Leaderboard.Count; i++)
                    {
                        PlayerLeaderboardEntry rank = result.Leaderboard[i];
                        Debug.Log(rank.Position + " " + rank.DisplayName + " " + rank.StatValue + " " +
                                  rank.Profile.Locations[0].CountryCode.ToString() + " " + rank.Profile.AvatarUrl);
                    }
                }, (error) => { Debug.Log(error); });
        }, error => { });
    }

    void test6_LeaderBoardAroundNewUser()
    {
        // "test101" lies beyond test1..test100 made by do_fakeAccount; with MaxResultsCount 1, the
        // count log shows what comes back for this player.
        PlayfabHelper.LoginPlayfabWithCustomId("test101", true, (loginResult) =>
        {
            var request = new GetLeaderboardAroundPlayerRequest();
            request.StatisticName = "PvpPoint";
            request.MaxResultsCount = 1;

            request.ProfileConstraints = new PlayerProfileViewConstraints();
            request.ProfileConstraints.ShowDisplayName = true;
            request.ProfileConstraints.ShowAvatarUrl = true;
            request.ProfileConstraints.ShowLocations = true;

            PlayFabClientAPI.GetLeaderboardAroundPlayer(request,
                (result) =>
                {
                    Debug.Log("Number: " + result.Leaderboard.Count);
                    for (int i = 0; i < result.Leaderboard.Count; i++)
                    {
                        PlayerLeaderboardEntry rank = result.Leaderboard[i];
                        Debug.Log(rank.Position + " " + rank.DisplayName + " " + rank.StatValue + " " +
                                  rank.Profile.Locations[0].CountryCode.ToString() + " " + rank.Profile.AvatarUrl);
                    }
                }, (error) => { Debug.Log(error); });
        }, error => { });
    }

    void test7_GetTime()
    {
        PlayfabHelper.LoginPlayfabWithCustomId("test5", true, (loginResult) =>
        {
            var request = new GetTimeRequest();
            // The empty error handlers in these tests mean failures leave no log at all.
            PlayFabClientAPI.GetTime(request, (result) => { Debug.Log(result.Time.ToString()); }, (error) => { });
        }, error => { });
    }

    void test8_GetTimeCloudScript()
    {
        PlayfabHelper.LoginPlayfabWithCustomId("test5", true, (result) =>
        {
            // Runs the cloud script function GetTime and logs whatever value it returns.
            PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest()
                {
                    FunctionName = "GetTime"
                },
                (resultGetTime) => { Debug.Log(resultGetTime.FunctionResult); },
                (error) => { });
        }, error => { });
    }

    void test9_GetSessionInfo()
    {
        PlayfabHelper.LoginPlayfabWithCustomId("test5", true, (resultLogin) =>
        {
            PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest()
                {
                    FunctionName = "GetSessionInfo"
                },
                (result) =>
                {
                    Debug.Log(result.FunctionResult);
                    // A script that throws still reaches this success callback, with the details
                    // in result.Error; the outer error callback covers only failed requests.
                    if (result.Error != null)
                    {
                        Debug.Log(result.Error.Message);
                    }
                },
                (error) => { Debug.Log("Error: " + error); });
        }, error =>
        {
            Debug.Log("Error: " + error);
            
        });
    }
    void test10_testServerInterval()
    {
        PlayfabHelper.LoginPlayfabWithCustomId("test5", true, (resultLogin) =>
        {
            // Same pattern as test9, running the cloud script function "Test1".
            PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest()
                {
                    FunctionName = "Test1"
                },
                (result) =>
                {
                    Debug.Log(result.FunctionResult);
                    if (result.Error != null)
                    {
                        Debug.Log(result.Error.Message);
                    }
                },
                (error) => { Debug.Log("Error: " + error); });
        }, error =>
        {
            Debug.Log("Error: " + error);
            
        });
    }

    void do_fakeAccount()
    {
        // With Max at 100 and a start at 1, the series attempts accounts test1 through test100.
        Max = 100;
        _doCreateAcc(1);
    }

    void _doCreateAcc(int i)
    {
        // Random values per account: display name "id" plus a number from 100000 to 999998 (int
        // Range excludes the upper bound), avatar "avatar0" to "avatar4", and PvpPoint 0 to 299.
        _createAccount("test" + i, "id" + UnityEngine.Random.Range(100000, 999999),
            "avatar" + UnityEngine.Random.Range(0, 5),
            UnityEngine.Random.Range(0, 300),
            () =>
            {
                Debug.Log("Create Acc Success " + i);
                // Both the success and failure paths advance, so one failed account does not stop
                // the series.
                _next(i);
            },
            () =>
            {
                Debug.Log("Create Acc Failed " + i);
                _next(i);
            }
        );
    }

    void _next(int i)
    {
        // For example, with Max 100, finishing i = 100 logs Done, while i = 99 moves on to 100.
        if (i >= Max)
        {
            Debug.Log("Done");
        }
        else
        {
            _doCreateAcc(i + 1);
        }
    }

    void _createAccount(string id, string name, string avatarUrl, int pvpPoint, System.Action done,
        System.Action err)
    {
        PlayfabHelper.LoginPlayfabWithCustomId(id, true, (result) =>
        {
            // Counts the three pending updates; each success decrements it, and done fires when
            // the last one finishes, in whatever order they complete.
            var process = 3;
            PlayfabHelper.UpdateDisplayName(name, (result1) =>
                    {
                        process--;
                        if (process == 0)
                        {
                            done?.Invoke();
                        }
                    },
                (error) =>
                {
                    Debug.Log(error);
                    // err is cleared after its first call, so several failures report only once. A
                    // failed update keeps process above zero, so done never fires after err.
                    if (err != null)
                    {
                        err.Invoke();
                        err = null;
                    }
                }
            );
            PlayfabHelper.UpdateAvatarUrl(avatarUrl, (result2) =>
                    {
                        process--;
                        if (process == 0)
                        {
                            done?.Invoke();
                        }
                    },
                (error) =>
                {
                    if (err != null)
                    {
                        err.Invoke();
                        err = null;
                    }
                }
            );
            // Update PvpPoint
            PlayfabHelper.UpdatePvpPoint(pvpPoint, (result3) =>
                    {
                        process--;
                        if (process == 0)
                        {
                            done?.Invoke();
                        }
                    },
                (error) =>
                {
                    if (err != null)
                    {
                        err.Invoke();
                        err = null;
                    }
                }
            );
        }, error =>
        {
            // A failed login also reports through err, and none of the three updates are sent.
            if (err != null)
            {
                err.Invoke();
                err = null;
            }
        });
    }

    private void UpdateName(string name)
    {
        // The helper wraps the PlayFab display-name update; this version logs the name the server
        // echoes back.
        PlayfabHelper.UpdateDisplayName(name, (result) =>
        {
            Debug.Log("Success: " + result.DisplayName);
        }, (error) => { Debug.Log(error); });
    }

    private void UpdatePvpPoint(int point)
    {
        // The callback reads FunctionResult, so the point update runs as a cloud script execution.
        PlayfabHelper.UpdatePvpPoint(point, (scriptResult) => { Debug.Log("Success: " + scriptResult.FunctionResult); },
            (error) => { Debug.Log(error); });
    }

    private void UpdateAvatar(string avatarUrl)
    {
        PlayfabHelper.UpdateAvatarUrl(avatarUrl, (result) => { Debug.Log("Success: "); }, (error) => { Debug.Log(error); });
    }
}
