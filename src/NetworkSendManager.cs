/*
 * Builds each typed server request and routes it through SendMsg. SendMsg applies the offline
 * policy, stamps the player GUID and device identifier, hands the request to HttpManager.Instance,
 * then calls TalkingDtatTools.CollectData4Begin. Level JSON travels compressed: saves and
 * publishes are UTF-8 encoded, GZipped at level 7 and Base64 encoded. The challenge and pull
 * responses are decoded the reverse way inside a wrapping callback before the caller sees them.
 * The two pay verification senders go to PayHttpManager directly and skip SendMsg.
 */
using Proto;
using SyncData;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class NetworkSendManager : Utility.Singleton<NetworkSendManager>
{
    /// <summary>
    /// 发送协议
    /// </summary>
    /// <param name="msgCode"></param>
    /// <param name="request"></param>
    /// <param name="callBack"></param>
    /// <param name="offLienCallBack"></param>
    private void SendMsg(MsgCode msgCode, ProtoRequestBasic request, System.Action<ProtoResponseBasic> callBack, System.Action<ProtoResponseBasic> offLienCallBack = null)
    {
        // This applies when the player is flagged offline and the message is not Login. If the
        // device still reports reachability, HintBigPanel opens and the send is abandoned: OK
        // resets the game, cancel takes the offline path. TransferProgress and
        // TransferProgressWithFB skip the dialog and are sent anyway. If the device is
        // unreachable, the offline path runs at once.
        if (Utility.Singleton<PlayerMgr>.Instance.isInternet == false && MsgCode.Login != msgCode)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (msgCode != MsgCode.TransferProgress && MsgCode.TransferProgressWithFB != msgCode)
                {
                    HintBigPanel.OpenHintBigPanel(3001039, (bool isOk) =>
                    {
                        if (isOk)
                        {
                            Utility.SingletonMonoBehaviour<GameMgr>.Instance.ResetGame();
                        }
                        else
                        {
                            // On cancel, the caller's callBack receives the synthetic failure;
                            // offLienCallBack is not used.
                            OffLienSend(callBack);
                        }
                    }, 3001041, 3001040);
                    return;
                }
            }
            else
            {
                OffLienSend(callBack);
                return;
            }
        }


        // A stored GUID containing "None" anywhere is sent as exactly "None", so "None_1" becomes
        // "None". Any other GUID is sent unchanged.
        if (GameSaveManager.Instance.localSettingData.playerGUID.Contains("None"))
        {
            request.playerGUID = "None";
        }
        else
        {
            request.playerGUID = GameSaveManager.Instance.localSettingData.playerGUID;
        }
        // The device identifier is stamped here for every routed request, overwriting whatever the
        // caller set.
        request.deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        HttpManager.Instance.Send(msgCode, request, callBack, offLienCallBack);
        // CollectData4Begin runs right after the hand-off, whatever the request's outcome.
        Utility.Singleton<TalkingDtatTools>.Instance.CollectData4Begin(msgCode, request);
    }

    /// <summary>
    /// Shows hint 1005064 and, if a callback exists, answers it at once with resultCode 2 and
    /// errorCode NetworkError. Callers then run their failure branch and CheckResponse returns
    /// false, with no network traffic.
    /// </summary>
    private void OffLienSend(System.Action<ProtoResponseBasic> callBack)
    {
        BubblingHintPanel.ShowBubbilingHint(1005064);
        if (null != callBack)
        {
            ProtoResponseBasic respn = new ProtoResponseBasic();
            respn.resultCode = 2;
            respn.errorCode = (int)ErrorCode.NetworkError;
            callBack(respn);
        }
    }


    /// <summary>
    /// Login is exempt from SendMsg's offline check. The parameterless offline callback is adapted
    /// to the response-taking signature by ignoring the response.
    /// </summary>
    public void SendLogin(string syncData, System.Action<ProtoResponseBasic> callBack, System.Action offLiencallBack)
    {
        LoginRequest request = new LoginRequest();
        request.syncGameData = syncData;
        request.deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        SendMsg(MsgCode.Login, request, callBack, (ProtoResponseBasic p) =>
        {
            offLiencallBack();
        });
    }


    public void SendAlterPlayerName(string playerName, System.Action<ProtoResponseBasic> callBack)
    {
        AlterPlayerNameRequest requset = new AlterPlayerNameRequest();
        requset.playerName = playerName;
        SendMsg(MsgCode.AlterPlayerName, requset, callBack);
    }

    /// <summary>
    /// 进入故事关卡
    /// </summary>
    /// <param name="levelId"></param>
    /// <param name="callBack"></param>
    public void SendStoryLevelEnter(int levelId, System.Action<ProtoResponseBasic> callBack)
    {
        StoryLevelEnterRequest requset = new StoryLevelEnterRequest();
        requset.levelId = levelId;
        SendMsg(MsgCode.StoryLevelEnter, requset, callBack);
    }

    /// <summary>
    /// 改变玩家的皮肤
    /// </summary> 
    /// <param name="skinID"></param>
    /// <param name="callBack"></param>
    public void SendChangePlayerSkin(int skinID, System.Action<ProtoResponseBasic> callBack)
    {
        ChangePlayerSkinRequest requset = new ChangePlayerSkinRequest();
        requset.skinID = skinID;
        SendMsg(MsgCode.ChangePlayerSkin, requset, callBack);
    }


    public void SendGetArrivedReward(int levelId, System.Action<ProtoResponseBasic> callBack)
    {
        GetArrivedRewardRequest request = new GetArrivedRewardRequest();
        request.levelID = levelId;
        SendMsg(MsgCode.GetArrivedReward, request, callBack);
    }


    /// <summary>
    /// Apart from SendLogin, this is the only routed sender that forwards an offline callback to
    /// HttpManager.
    /// </summary>
    public void SendStoryLevelClearing(int levelID, int useBlockCount, bool isPerfect, System.Action<ProtoResponseBasic> callBack, System.Action<ProtoResponseBasic> offLinecallBack)
    {
        StoryLevelClearingRequest requset = new StoryLevelClearingRequest();
        requset.levelID = levelID;
        requset.useBlockCount = useBlockCount;
        requset.isPerfect = isPerfect;
        SendMsg(MsgCode.StoryLevelClearing, requset, callBack, offLinecallBack);
    }

    /// <summary>
    /// 钻石能量换取提示
    /// </summary>
    /// <param name="levelID"></param>
    /// <param name="callBack"></param>
    public void SendStoryLevelHint(int levelID, System.Action<ProtoResponseBasic> callBack)
    {
        StoryLevelHintRequest requset = new StoryLevelHintRequest();
        requset.levelID = levelID;
        SendMsg(MsgCode.StoryLevelHint, requset, callBack);
    }


    public void SendShopBuy(List<int> shopIds, System.Action<ProtoResponseBasic> callBack)
    {
        ShopBuyRequest requset = new ShopBuyRequest();
        requset.buyIDs = shopIds;
        SendMsg(MsgCode.ShopBuy, requset, callBack);
    }

    /// <summary>
    /// The numeric level id is sent as its decimal string in levelGUID, so 42 becomes "42".
    /// </summary>
    public void SendMoreRewards(int levelID, System.Action<ProtoResponseBasic> callBack)
    {
        MoreRewardsRequest requset = new MoreRewardsRequest();
        requset.levelGUID = levelID.ToString();
        SendMsg(MsgCode.MoreRewards, requset, callBack);
    }

    /// <summary>
    /// 创建玩家订单
    /// </summary>
    /// <param name="shopId"></param>
    /// <param name="callBack"></param>
    public void SendPlayOrderCreate(int shopId, System.Action<ProtoResponseBasic> callBack)
    {
        PlayOrderCreateRequest requset = new PlayOrderCreateRequest();
        requset.shopId = shopId;
        SendMsg(MsgCode.PlayOrderCreate, requset, callBack);
    }

    /// <summary>
    /// 订单结算
    /// </summary>
    /// <param name="shopId"></param>
    /// <param name="payLoad"></param>
    /// <param name="isSuccessful"></param>
    /// <param name="orderId"></param>
    /// <param name="callBack"></param>
    public void SendOrderSettlement(int shopId, string payLoad, bool isSuccessful, string orderId, string receipts, System.Action<ProtoResponseBasic> callBack)
    {
        // All settlement fields, receipts included, are copied into the request exactly as given.
        OrderSettlementRequest requset = new OrderSettlementRequest();
        requset.shopId = shopId;
        requset.payload = payLoad;
        requset.isSuccessful = isSuccessful;
        requset.orderId = orderId;
        requset.receipts = receipts;
        SendMsg(MsgCode.OrderSettlement, requset, callBack);
    }



    public void SendBindFacebook(string fbUserId, System.Action<ProtoResponseBasic> callBack, bool ignoreOtherBind = false)
    {
        BindFacebookRequest requset = new BindFacebookRequest();
        requset.fbUserId = fbUserId;
        requset.ignoreOtherBind = ignoreOtherBind;
        SendMsg(MsgCode.BindFacebook, requset, callBack);
    }

    public void SendGetPlayerCode(System.Action<ProtoResponseBasic> callBack)
    {
        PlayerCodeRequest requset = new PlayerCodeRequest();
        SendMsg(MsgCode.PlayerCode, requset, callBack);
    }

    /// <summary>
    /// TransferProgress is one of the two codes SendMsg still sends when the player is flagged
    /// offline but the device is reachable.
    /// </summary>
    public void SendTransferProgress(int playerCode, System.Action<ProtoResponseBasic> callBack)
    {
        TransferProgressRequest requset = new TransferProgressRequest();
        requset.playerCode = playerCode;
        SendMsg(MsgCode.TransferProgress, requset, callBack);
    }

    public void SendTransferProgressWithFB(string fbId, System.Action<ProtoResponseBasic> callBack)
    {
        TransferProgressWithFBRequest requset = new TransferProgressWithFBRequest();
        requset.fbId = fbId;
        SendMsg(MsgCode.TransferProgressWithFB, requset, callBack);
    }

    public void SendEFindMySpaceMoreLevel(int levelType, int index, System.Action<ProtoResponseBasic> callBack)
    {
        EFindMySpaceMoreLevelRequest request = new EFindMySpaceMoreLevelRequest();
        request.skipIndex = index;
        request.levelType = levelType;
        SendMsg(MsgCode.EFindMySpaceMoreLevel, request, callBack);
    }

    public void SendMySpace(System.Action<ProtoResponseBasic> callBack)
    {
        EMySpaceRequest requset = new EMySpaceRequest();
        SendMsg(MsgCode.EMySpace, requset, callBack);
        // EEnterCreativeSpace runs after SendMsg returns, even when SendMsg took an offline path
        // and sent nothing.
        Utility.Singleton<TalkingDtatTools>.Instance.EEnterCreativeSpace();
    }

    public void SendAlterLevelName(string levelGUID, string name, System.Action<ProtoResponseBasic> callBack)
    {
        EAlterLevelNameRequest requset = new EAlterLevelNameRequest();
        requset.levelGUID = levelGUID;
        requset.alterName = name;
        SendMsg(MsgCode.EAlterLevelName, requset, callBack);
    }

    public void SendChallengeLevel(string levelGUID, System.Action<ProtoResponseBasic> callBack)
    {
        EChallengeLevelRequest requset = new EChallengeLevelRequest();
        requset.levelGUID = levelGUID;
        // The wrapper decodes only when resultCode is 1: Base64 to bytes, unzip, then UTF-8 to
        // text, replacing levelJsonData in place. The check also guards the cast, since the
        // offline path supplies a plain ProtoResponseBasic with resultCode 2. The caller's
        // callback gets the response in every case.
        SendMsg(MsgCode.EChallengeLevel, requset, (ProtoResponseBasic respn) =>
        {
            if (respn.resultCode == 1)
            {
                EChallengeLevelResponse response = (EChallengeLevelResponse)respn;
                byte[] fromData = System.Convert.FromBase64String(response.levelJsonData);
                fromData = Utility.Singleton<ZipTool>.Instance.UnZipData(fromData);
                response.levelJsonData = Encoding.UTF8.GetString(fromData);
            }
            if (callBack != null)
            {
                callBack(respn);
            }
        });
    }

    public void SendDeleteLevel(string levelGUID, System.Action<ProtoResponseBasic> callBack)
    {
        EDeleteLevelRequest requset = new EDeleteLevelRequest();
        requset.levelGUID = levelGUID;
        SendMsg(MsgCode.EDeleteLevel, requset, callBack);
    }

    /// <summary>
    /// Every filter has a default, so a call with only a callback asks for index 0 with
    /// LevelTag.All, LevelType.Null, Like and an empty name. The enum values are sent as ints.
    /// </summary>
    public void SendInternetLevel(System.Action<ProtoResponseBasic> callBack, CusLevelSaveInfo.LevelTag levelTag = CusLevelSaveInfo.LevelTag.All, GlobalConfig.LevelType levelType = GlobalConfig.LevelType.Null, FindSpaceLevelPanel.LevelCusData cusType = FindSpaceLevelPanel.LevelCusData.Like, string filtrateName = "", int index = 0)
    {
        EInternetLevelRequest requset = new EInternetLevelRequest();
        requset.currIndex = index;
        requset.levelType = (int)levelType;
        requset.cusType = (int)cusType;
        requset.filtrateName = filtrateName;
        requset.levelTag = (int)levelTag;
        SendMsg(MsgCode.EInternetLevel, requset, callBack);
    }

    public void SendLevelClearing(string levelGUID, bool isPass, int blockCount, System.Action<ProtoResponseBasic> callBack)
    {
        ELevelClearingRequest requset = new ELevelClearingRequest();
        requset.levelGUID = levelGUID;
        requset.isPass = isPass;
        requset.blockCount = blockCount;
        SendMsg(MsgCode.ELevelClearing, requset, callBack);
    }

    public void SendLevelPraise(string levelGUID, System.Action<ProtoResponseBasic> callBack)
    {
        ELevelPraiseRequest requset = new ELevelPraiseRequest();
        requset.levelGUID = levelGUID;
        SendMsg(MsgCode.ELevelPraise, requset, callBack);
    }

    public void SendEnshrineLevel(string levelGUID, bool isCollect, System.Action<ProtoResponseBasic> callBack)
    {
        ECollectLevelRequest requset = new ECollectLevelRequest();
        requset.levelGUID = levelGUID;
        requset.isCollect = isCollect;
        SendMsg(MsgCode.ECollectLevel, requset, callBack);
    }

    public void SendSaveLevel(CusLevelSaveInfo levelInfo, System.Action<ProtoResponseBasic> callBack)
    {
        ESaveLevelRequest requset = new ESaveLevelRequest();
        // A GUID containing "[Local]" anywhere is sent as "None" instead, so "[Local]7" becomes
        // "None".
        if (levelInfo.levelGUID.IndexOf("[Local]") >= 0)
            requset.levelGUID = "None";
        else
            requset.levelGUID = levelInfo.levelGUID;
        // UTF-8 encoding, GZip at level 7, then Base64; SendChallengeLevel and SendEPullLevelJson
        // undo these steps on their responses.
        string str = levelInfo.levelDataJson;
        byte[] data = Encoding.UTF8.GetBytes(str);
        data = Utility.Singleton<ZipTool>.Instance.GZipData(data, 7);
        str = System.Convert.ToBase64String(data);
        requset.levelDataJson = str;
        requset.levelName = levelInfo.levelName;
        requset.levelType = (int)levelInfo.levelData.LevelType;
        SendMsg(MsgCode.ESaveLevel, requset, callBack);
    }

    public void SendPassLevel(string levelGUID, int blockCount, string levelName, System.Action<ProtoResponseBasic> callBack)
    {
        EPassLevelRequest requset = new EPassLevelRequest();
        requset.levelGUID = levelGUID;
        requset.passBlockCount = blockCount;
        requset.levelName = levelName;
        SendMsg(MsgCode.EPasslevel, requset, callBack);
    }

    public void SendIssueLevel(CusLevelSaveInfo levelInfo, System.Action<ProtoResponseBasic> callBack)
    {
        EPublishLevelRequest requset = new EPublishLevelRequest();
        // The pass block count is taken from the level data's GoldNum.
        requset.passBlockCount = levelInfo.levelData.GoldNum;
        if (levelInfo.levelGUID.IndexOf("[Local]") >= 0)
            requset.levelGUID = "None";
        else
            requset.levelGUID = levelInfo.levelGUID;
        string str = levelInfo.levelDataJson;
        byte[] data = Encoding.UTF8.GetBytes(str);
        data = Utility.Singleton<ZipTool>.Instance.GZipData(data, 7);
        str = System.Convert.ToBase64String(data);
        requset.levelDataJson = str;
        requset.levelName = levelInfo.levelName;
        requset.levelType = (int)levelInfo.levelData.LevelType;
        requset.levelTag = (int)levelInfo.levelTag;
        // A null or empty story is replaced by "...." and written back into the caller's
        // levelInfo, so that object stays changed after the call.
        if (levelInfo.levelStory == null || levelInfo.levelStory == string.Empty)
        {
            levelInfo.levelStory = "....";
        }
        requset.levelStory = levelInfo.levelStory;
        SendMsg(MsgCode.EPublishLevel, requset, callBack);
    }
    public void SendESearchLevel(string levelName, System.Action<ProtoResponseBasic> callBack)
    {
        ESearchLevelRequest requset = new ESearchLevelRequest();
        requset.searchName = levelName;
        SendMsg(MsgCode.ESearchLevel, requset, callBack);
    }
    public void SendEPullLevelJson(string levelGUID, System.Action<ProtoResponseBasic> callBack)
    {
        EPullLevelJsonRequest requset = new EPullLevelJsonRequest();
        requset.levelGUID = levelGUID;
        // Same decoding as SendChallengeLevel: only a resultCode of 1 is cast to
        // EPullLevelJsonResponse and has its Base64, zipped JSON turned back into text.
        SendMsg(MsgCode.EPullLevelJson, requset, (ProtoResponseBasic respn) =>
        {
            if (respn.resultCode == 1)
            {
                EPullLevelJsonResponse response = (EPullLevelJsonResponse)respn;
                byte[] fromData = System.Convert.FromBase64String(response.levelJsonData);
                fromData = Utility.Singleton<ZipTool>.Instance.UnZipData(fromData);
                response.levelJsonData = Encoding.UTF8.GetString(fromData);
            }
            if (callBack != null)
            {
                callBack(respn);
            }
        });
    }

    /// <summary>
    /// Only resultCode 1 counts as success. Any other value logs the errorCode by its ErrorCode
    /// name and returns false, the offline code 2 included.
    /// </summary>
    public bool CheckResponse(ProtoResponseBasic response)
    {
        if (response.resultCode != 1)
        {
            Debug.Log((ErrorCode)(response.errorCode));
            return false;
        }
        return true;
    }


    /// <summary>
    /// Goes straight to PayHttpManager, so none of SendMsg's steps apply: no offline check, no
    /// "None" GUID handling and no CollectData4Begin. The GUID comes from PlayerMgr rather than the
    /// saved settings, serIp carries HttpManager's server URL, and no offline callback is given.
    /// </summary>
    public void SendPayVerify(string evidenceJson, System.Action<ProtoResponseBasic> callBack)
    {
        PayRequest payRequest = new PayRequest();
        payRequest.evidenceJson = evidenceJson;
        payRequest.playerGUID = Utility.Singleton<PlayerMgr>.Instance.playerGUID;
        payRequest.deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        payRequest.serIp = HttpManager.Instance.serverUrl;


        PayHttpManager.Instance.Send(MsgCode.PayVerify, payRequest, (ProtoResponseBasic prot) => {
            callBack(prot);
        },
        null);
    }

    /// <summary>
    /// Same as SendPayVerify except for the PayIOSVerify code and the PayIosRequest type.
    /// </summary>
    public void SendPayIosVerify(string evidenceJson, System.Action<ProtoResponseBasic> callBack)
    {
        PayIosRequest payRequest = new PayIosRequest();
        payRequest.evidenceJson = evidenceJson;
        payRequest.playerGUID = Utility.Singleton<PlayerMgr>.Instance.playerGUID;
        payRequest.deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        payRequest.serIp = HttpManager.Instance.serverUrl;

        PayHttpManager.Instance.Send(MsgCode.PayIOSVerify, payRequest, (ProtoResponseBasic prot) => {
            callBack(prot);
        },
        null);
    }

    /// <summary>
    /// Unlike SendMoreRewards, this takes the level id as a string and sends it as is.
    /// </summary>
    public void SendAdsReward(string levelId, System.Action<ProtoResponseBasic> callBack)
    {
        AdsRewardRequest requset = new AdsRewardRequest();
        requset.levelID = levelId;

        SendMsg(MsgCode.AdsReward, requset, callBack);
    }
    /// <summary>
    /// The request sets no fields of its own; the GUID and device identifier come from SendMsg.
    /// </summary>
    public void SendEverydayReward(System.Action<ProtoResponseBasic> callBack)
    {
        EverydayRewardRequest requset = new EverydayRewardRequest();

        SendMsg(MsgCode.EverydayReward, requset, callBack);
    }

    public void SendSocksReward(int coin, System.Action<ProtoResponseBasic> callBack)
    {
        SocksRewardRequest requset = new SocksRewardRequest();
        requset.coni = coin;
        SendMsg(MsgCode.SocksReward, requset, callBack);
    }
}
