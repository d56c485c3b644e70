/*
 * Sends a request to the logic server and hands the typed reply to the caller. Send puts the
 * current session token on the request, shows the waiting indicator and starts the UToS coroutine
 * on a shared updater. PackageData puts one message-code byte in front of the JSON body. UToS
 * encrypts the bytes and PUTs them. If the request fails, the player can go offline, or retry,
 * which restarts the coroutine. If it succeeds, UToS decrypts the reply and fills the object that
 * GetResponseType picks. Unless the instance is a PayHttpManager, it also stores the returned
 * token as the new session, so each send reads the token the previous reply left.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using UnityEngine.Networking;
public class HttpManager{

    private static HttpManager m_instance;
    /// <summary>
    /// The instance is created on first access. The constructor reads logicServer only at that
    /// moment, so GameConfigManager must already hold the server address.
    /// </summary>
    public static HttpManager Instance {
        get {
            if (m_instance == null)
            {
                m_instance = new HttpManager();
            }
            return m_instance;
        }
    }


    /// <summary>
    /// This is read on every attempt in UToS, including retries, so assigning it changes where
    /// later requests go.
    /// </summary>
    public string serverUrl;

    /// <summary>
    /// http请求次数 用于测试
    /// </summary>
    private int sendCount;

    public HttpManager()
    {
        Debug.Log("HttpManager");
        serverUrl = Utility.Singleton<GameConfigManager>.Instance.logicServer;
        Debug.Log(serverUrl);
    }

    /// <summary>
    /// The token is overwritten from the current session, whatever the caller set. callBack gets
    /// the server reply or the network-failure reply. offLienCallBack runs only after a failure,
    /// when the player picks the offline choice. The indicator shown here is closed at the end of
    /// UToS.
    /// </summary>
    public void Send(Proto.MsgCode msgCode, Proto.ProtoRequestBasic proto, System.Action<Proto.ProtoResponseBasic> callBack, System.Action<Proto.ProtoResponseBasic> offLienCallBack)
    {
        proto.token = Utility.Singleton<PlayerMgr>.Instance.session;

        Utility.SingletonMonoBehaviour<Utility.UIManager>.Instance.netWorkAwaitObj.ShowAwait();
        // Packing happens once per Send. Retries resend these same plain bytes, so a retry carries
        // the token captured here, not a newer one.
        byte[] sendData = PackageData(msgCode, proto);
       Utility.Singleton<Utility.StaticUpdater>.Instance.StartCoroutine(UToS(msgCode, sendData, callBack, offLienCallBack));
    }


    IEnumerator UToS(Proto.MsgCode msgCode, byte[] data, System.Action<Proto.ProtoResponseBasic> callBack, System.Action<Proto.ProtoResponseBasic> offLienCallBack)
    {
        // Encryption runs on every attempt, because the coroutine keeps data in plain form for
        // retries.
        byte[] sendData = Utility.UtilTools.KeyEncryption(data);
        UnityWebRequest uwr = UnityWebRequest.Put(serverUrl, sendData);   
       
        AsyncOperation async = uwr.Send();
        yield return async;
	    // Any status other than 200, such as 204 or 500, is handled the same way as a transport
	    // error.
	    if(uwr.isError || uwr.responseCode != 200) {
            Debug.Log("亲求错误" + uwr.error + "  " + uwr.responseCode);
            // The caller first gets resultCode 2 with NetworkError, before the player decides
            // between offline play and retry, so a callback may run once per failed attempt.
            if (callBack != null)
            {
                callBack(new Proto.ProtoResponseBasic() { resultCode = 2, errorCode = (int)Proto.ErrorCode.NetworkError });
            }
            // The coroutine does not wait for the player's answer; it goes straight on and closes
            // the indicator below. True switches the game to offline mode and loads the offline
            // levels. False restarts this coroutine with the same arguments.
            HintBigPanel.OpenHintBigPanel(3001036, (bool isOk) => {
                if (isOk)
                {
                    Utility.Singleton<GameConfigManager>.Instance.isOnline = false;
                    Utility.Singleton<PlayerMgr>.Instance.isInternet = false;
                    Utility.Singleton<CusLevelMgr>.Instance.LoadOffLineLevelInfo();
                    if (offLienCallBack != null)
                    {
                        // resultCode 1 marks the offline outcome, unlike the 2 that callBack
                        // received earlier.
                        offLienCallBack(new Proto.ProtoResponseBasic() { resultCode = 1, errorCode = (int)Proto.ErrorCode.NetworkError });
                    }
                }
                else
                {
                    // The indicator has to be shown again because the failed attempt already
                    // closed it before the player answered.
                    Utility.SingletonMonoBehaviour<Utility.UIManager>.Instance.netWorkAwaitObj.ShowAwait();
                    Utility.Singleton<Utility.StaticUpdater>.Instance.StartCoroutine(UToS(msgCode, data, callBack, offLienCallBack));
                }
            }, 3001037, 3001038);
        }
	    else {
            byte[] revice = uwr.downloadHandler.data;
            revice = Utility.UtilTools.KeyDecryption(revice);
		    try
            {
                Debug.Log("响应");
                string json = System.Text.Encoding.UTF8.GetString(revice);
                // The concrete type matters, because FromJsonOverwrite fills only the fields
                // declared on that object's type. An unlisted message code therefore yields just
                // the base fields.
                Proto.ProtoResponseBasic response = GetResponseType(msgCode);
                JsonUtility.FromJsonOverwrite(json, response);
                // For a PayHttpManager the session token is left unchanged. Every other reply
                // replaces it with whatever token the reply carried.
                if (this is PayHttpManager)
                {

                }
                else
                {
                    Utility.Singleton<PlayerMgr>.Instance.session = response.token;
                }
                // resultCode 2 is failure. NotEnough, NotFound and TokenInvalid show their own hint; TokenInvalid offers
                // a full game reset. The caller's callback still runs after the hint.
                if (response.resultCode == 2)
                {
                    switch (response.errorCode)
                    {
                        case (int)Proto.ErrorCode.NotEnough:
                            BubblingHintPanel.ShowBubbilingHint(1007093);
                            break;
                        case (int)Proto.ErrorCode.NotFound:
                            BubblingHintPanel.ShowBubbilingHint(3001030);
                            break;
                        case (int)Proto.ErrorCode.TokenInvalid:
                            HintPanel.OpenHintPanel(3001042, (isOk) =>
                            {
                                if (isOk)
                                {
                                    Utility.SingletonMonoBehaviour<GameMgr>.Instance.ResetGame();
                                }
                            }, 1005013, 1005014);
                            break;
                    }
                    Debug.Log(json);
                }
                // The callback runs for both success and server-side failure replies, after any
                // hint has been opened.
                if (callBack != null)
                {
                    callBack(response);
                }
                // This runs after the callback, so it sees any changes the callback made to the
                // response.
                Utility.Singleton<TalkingDtatTools>.Instance.CollectData4Complete(response);

            }
            catch (System.Exception e)
            {
                
                // An exception while parsing, showing a hint, running the callback or reporting is
                // only logged. The indicator is still closed below, and the callback is not called
                // again.
                Debug.LogError(e);
            }
	    }
        // Both the failure path and the success path reach this cleanup.
        uwr.Abort();
        uwr = null;
        Utility.SingletonMonoBehaviour<Utility.UIManager>.Instance.netWorkAwaitObj.CloasAwait();
    }

    /// <summary>
    /// The package is one byte of message code followed by the UTF-8 JSON of the request. For
    /// example, a 40-byte JSON body gives a 41-byte package with the code at index 0. The cast
    /// keeps only the low eight bits of the code's value.
    /// </summary>
    private byte[] PackageData(Proto.MsgCode msgCode, Proto.ProtoRequestBasic proto)
    {
        byte[] databody = System.Text.Encoding.UTF8.GetBytes(JsonUtility.ToJson(proto));
        byte[] package = new byte[databody.Length + 1];
        package[0] = (byte)msgCode;
        System.Array.Copy(databody, 0, package, 1, databody.Length);
        return package;
    }

    /// <summary>
    /// Virtual so a subclass can map its own codes. Each call returns a new object for
    /// FromJsonOverwrite to fill. A code with no case logs a warning and falls back to the base
    /// type, which still carries resultCode, errorCode, playerGUID and token.
    /// </summary>
    protected virtual Proto.ProtoResponseBasic GetResponseType(Proto.MsgCode msgCode)
    {
        switch (msgCode)
        {
            case Proto.MsgCode.Login:
                return new Proto.LoginResponse();
            case Proto.MsgCode.EMySpace:
                return new Proto.EMySpaceResponse();
            case Proto.MsgCode.ESaveLevel:
                return new Proto.ESaveLevelResponse();
            case Proto.MsgCode.ELevelPraise:
                return new Proto.ELevelPraiseResponse();
            case Proto.MsgCode.ELevelClearing:
                return new Proto.ELevelClearingResponse();

            case Proto.MsgCode.EInternetLevel:
                return new Proto.EInternetLevelResponse();
            case Proto.MsgCode.EDeleteLevel:
                return new Proto.EDeleteLevelResponse();
            case Proto.MsgCode.EChallengeLevel:
                return new Proto.EChallengeLevelResponse();
            case Proto.MsgCode.EAlterLevelName:
                return new Proto.EAlterLevelNameResponse();
            case Proto.MsgCode.EPublishLevel:
                return new Proto.EPublishLevelResponse();
            case Proto.MsgCode.EPasslevel:
                return new Proto.EPassLevelResponse();
            case Proto.MsgCode.ESearchLevel:
                return new Proto.ESearchLevelResponse();
            case Proto.MsgCode.ECollectLevel:
                return new Proto.ECollectLevelResponse();
            case Proto.MsgCode.EPullLevelJson:
                return new Proto.EPullLevelJsonResponse();

            case Proto.MsgCode.ShopBuy:
                return new Proto.ShopBuyResponse();
            case Proto.MsgCode.AlterPlayerName:
                return new Proto.AlterPlayerNameResponse();
            case Proto.MsgCode.StoryLevelEnter:
                return new Proto.StoryLevelEnterResponse();
            case Proto.MsgCode.StoryLevelHint:
                return new Proto.StoryLevelHintResponse();
            case Proto.MsgCode.StoryLevelClearing:
                return new Proto.StoryLevelClearingResponse();
            case Proto.MsgCode.EFindMySpaceMoreLevel:
                return new Proto.EFindMySpaceMoreLevelResponse();
            case Proto.MsgCode.GetArrivedReward:
                return new Proto.GetArrivedRewardResponse();
            case Proto.MsgCode.ChangePlayerSkin:
                return new Proto.ChangePlayerSkinResponse();

            case Proto.MsgCode.BindFacebook:
                return new Proto.BindFacebookResponse();
            case Proto.MsgCode.TransferProgress:
                return new Proto.TransferProgressRespons();
            case Proto.MsgCode.PlayerCode:
                return new Proto.PlayerCodeResponse();
            case Proto.MsgCode.PlayOrderCreate:
                return new Proto.PlayOrderCreateResponse();

            case Proto.MsgCode.OrderSettlement:
                return new Proto.OrderSettlementResponse();
            case Proto.MsgCode.TransferProgressWithFB:
                return new Proto.TransferProgressWithFBRespons();

            case Proto.MsgCode.PayVerify:
                return new Proto.PayResponse();
            case Proto.MsgCode.PayIOSVerify:
                return new Proto.PayIosResponse();
            case Proto.MsgCode.SocksReward:
                return new Proto.SocksRewardResponse();

            case Proto.MsgCode.EverydayReward:
                return new Proto.EverydayRewardResponse();
            case Proto.MsgCode.AdsReward:
                return new Proto.AdsRewardResponse();

        }
        Debug.LogWarning("没有" + msgCode + "的json类");
        return new Proto.ProtoResponseBasic();
    }
}
