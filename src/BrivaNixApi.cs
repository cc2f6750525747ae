/*
 * Static client for the BrivaNix game server. Each call serializes its request to JSON and appends
 * it as the p query parameter to the configured brivanixLink plus a route. It sends a GET through
 * UniRx's ObservableWWW, deserializes the body into the matching response type and hands that to
 * resultAction. Request failures go to exceptionAction instead, so exactly one of the two
 * callbacks runs for a completed request.
 */
using System;
using Newtonsoft.Json;
using UniRx;

public static class BrivaNixAPI
{
    #region Leaderboard
    public static void LoadPvpCompetitor(BrivaNix.LoadPvpCompetitorRequest request, Action<BrivaNix.LoadPvpCompetitorResponse> resultAction, Action<Exception> exceptionAction) {
        string serialized = Newtonsoft.Json.JsonConvert.SerializeObject(request);
        // Example: version 3 and level 10, with the other fields at zero, give base +
        // "/pvp/LoadCompetitor?p={"version":3,"level":10,"mode":0,"levelShip":0}".
        string url = ServerConfigManager.Instance.Config.brivanixLink + "/pvp/LoadCompetitor?p=" + serialized;
        ObservableWWW.Get(url, null, null)
            .Subscribe(str => {
                BrivaNix.LoadPvpCompetitorResponse response = JsonConvert.DeserializeObject<BrivaNix.LoadPvpCompetitorResponse>(str);
                resultAction(response);
            }, exceptionAction);
    }
    #endregion
    #region War Room
    /// <summary>
    /// Same flow as LoadPvpCompetitor, but on the /war/LoadCompetitor route and with shipType added
    /// to the query JSON.
    /// </summary>
    public static void LoadWarCompetitor(BrivaNix.LoadWarCompetitorRequest request, Action<BrivaNix.LoadWarCompetitorResponse> resultAction, Action<Exception> exceptionAction) {
        string serialized = Newtonsoft.Json.JsonConvert.SerializeObject(request);
        string url = ServerConfigManager.Instance.Config.brivanixLink + "/war/LoadCompetitor?p=" + serialized;
        ObservableWWW.Get(url, null, null)
            .Subscribe(str => {
                BrivaNix.LoadWarCompetitorResponse response = JsonConvert.DeserializeObject<BrivaNix.LoadWarCompetitorResponse>(str);
                resultAction(response);
            }, exceptionAction);
    }

    public static void GetWarSessionInfo(BrivaNix.GetWarSessionInfoRequest request, Action<BrivaNix.GetWarSessionInfoResponse> resultAction, Action<Exception> exceptionAction) {
        string serialized = Newtonsoft.Json.JsonConvert.SerializeObject(request);
        string url = ServerConfigManager.Instance.Config.brivanixLink + "/war/GetSessionInfo?p=" + serialized;
        ObservableWWW.Get(url, null, null)
            .Subscribe(str => {
                BrivaNix.GetWarSessionInfoResponse response = JsonConvert.DeserializeObject<BrivaNix.GetWarSessionInfoResponse>(str);
                resultAction(response);
            }, (Exception exception) => {
                UnityEngine.Debug.Log(exception);
                exceptionAction(exception);
        });
    }
    #endregion
}
