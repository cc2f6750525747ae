/*
 * Redeems a typed gift code against a remote HTTP endpoint and turns the reply into reward items
 * or error dialogs. OnClickSend builds a JSON body from the input text and the player id, shows
 * the waiting canvas and starts the PostRequest coroutine. PostRequest hides the canvas, then
 * calls OnSucess with the reply text on status 200 and OnError otherwise. OnSucess maps the
 * server's errorCode to a dialog, or on success parses the rewards and swaps this panel for the
 * gift panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GiftCodePanel : UIPopup {

    [SerializeField] InputField gifcodeInput = null;

    public override void OnEnableCanvas() {
        base.OnEnableCanvas();
        // Cleared on each enable, so a reopened panel never shows the last code entered.
        gifcodeInput.text = string.Empty;
    }

    [Button("Send", 30), PropertyOrder(-1)]
    public void OnClickSend() {
        // An empty field shows a dialog and sends nothing, but whitespace-only text is not empty
        // here and is sent as typed.
        if (string.IsNullOrEmpty(gifcodeInput.text)) {
            SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Error, TypeContentPopup.GiftCode_Empty, TypeButtonPopup.Blue);
        } else {
            // The waiting canvas stays up until PostRequest hides it after the request returns,
            // whatever the outcome.
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty);

            string giftCode = gifcodeInput.text;
                    
            string playerID = Singleton<GameManager>.Instance.profileUser.idPlayer;
            // The body is built by concatenation: the code and player id are placed between quotes
            // as given, and version goes in as the unquoted number 82.
            string content = "{\"gift_code\":\"" + giftCode + "\",\"player_id\":\"" + playerID + "\",\"package_name\":\"com.rocket.sky.shooter\",\"version\":" + 82 + "}";
            StartCoroutine(PostRequest("http://api.example:8080/Rocket/gift_code", content, OnSucess, OnError));
        }
    }

    [Button("Like FB", 20), PropertyOrder(-1)]
    public void OnClickLikeFB() {
        var time = Time.timeSinceLevelLoad;
        Application.OpenURL("fb://page/000000000000000");
        if (Time.timeSinceLevelLoad - time <= 1) {
            Application.OpenURL("https://www.facebook.com/ExampleGalaxyPage/");
        }
    }

    public void Close() {
        Singleton<UIMainMenuController>.Instance.ClosePanelGiftCode();
    }

    void OnSucess(string response) {
        var resData = JsonUtility.FromJson<ResultData>(response);
        // 0: cant find, 1: ok, 2: used, 3: not require version, 4: expired
        if (resData.errorCode == 0) {
            SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Error, TypeContentPopup.GiftCode_NotFound, TypeButtonPopup.Blue);

        } else if (resData.errorCode == 1) {
            string gift = resData.data;

            // data holds a JSON object of reward names to amounts. If it parses to null, the list
            // stays empty but the gift panel still opens.
            Dictionary<string, object> jsonObject = JsonConvert.DeserializeObject<Dictionary<string, object>>(gift);
            List<GiftItemData> listGiftItemData = new List<GiftItemData>();
            if (jsonObject != null) {
                foreach (KeyValuePair<string, object> item in jsonObject) {
                    var key = item.Key;
                    // Each value is turned to text and parsed as an int, so 5 and "5" both give 5.
                    // A non-integer value makes int.Parse throw, and that is outside the try
                    // below.
                    int value = int.Parse(item.Value.ToString());
                    GiftCodeType giftType;
                    // Keys that Helper.ParseEnum rejects fall back to NONE and are dropped, so one
                    // unknown key does not discard the other rewards.
                    try {
                        giftType = (GiftCodeType)Helper.ParseEnum<GiftCodeType>(key);
                    } catch (Exception) {
                        giftType = GiftCodeType.NONE;
                    }

                    if (giftType != GiftCodeType.NONE)
                        listGiftItemData.Add(new GiftItemData() { giftType = giftType, Value = value });
                }
            }
            Singleton<UIMainMenuController>.Instance.ClosePanelGiftCode();
            Singleton<UIMainMenuController>.Instance.OpenPanelGift(listGiftItemData, null, null);

        } else if (resData.errorCode == 2) {
            SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Error, TypeContentPopup.GiftCode_existing, TypeButtonPopup.Blue);

        } else if (resData.errorCode == 3) {
            // A version mismatch only logs through DebugCustom.LogErrorEditor, so the player sees
            // no dialog.
            DebugCustom.LogErrorEditor("giftcode_require_version");
        } else if (resData.errorCode == 4) {
            SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Error, TypeContentPopup.Giftcode_Expired, TypeButtonPopup.Blue);
        }
    }

    /// <summary>
    /// Network failures and every non-200 status end here, so the player sees the same network
    /// dialog for all of them.
    /// </summary>
    void OnError() {
        SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.Network, TypeButtonPopup.Blue);
    }

    IEnumerator PostRequest(string url, string bodyJsonString, Action<string> OnSucess, Action OnError) {
        var request = new UnityWebRequest(url, "POST");
        byte[] bodyRaw = new UTF8Encoding().GetBytes(bodyJsonString);
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        bool requestErrorOccurred = false;
        yield return request.SendWebRequest();

        // This runs before any callback, so a dialog opened by OnSucess or OnError is not covered
        // by the waiting screen.
        SingletonUICanvas<WaitingCanvas>.Instance.Show(false, false);

        if (request.isNetworkError) {
            Debug.Log("Something went wrong, and returned error: " + request.error);
            requestErrorOccurred = true;
            if (OnError != null)
                OnError();
        } else {
            Debug.Log("Response: " + request.downloadHandler.text);

            // Handle resulting response code
            if (request.responseCode == 200) {
                // Resulted in success, code 200
                Debug.Log("Request finished successfully! New User created successfully.");
                if (OnSucess != null)
                    OnSucess(request.downloadHandler.text);
            } else if (request.responseCode == 401) {
                Debug.Log("Error 401: Unauthorized. Resubmitted request!");
                requestErrorOccurred = true;
            } else {
                Debug.Log("Request failed (status:" + request.responseCode + ").");
                requestErrorOccurred = true;
            }

            if (requestErrorOccurred) {
                yield return null;
                if (OnError != null)
                    OnError();
            }
        }
    }
}
