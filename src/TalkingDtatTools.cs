/*
 * Singleton that reports gameplay and editor usage to TalkingData analytics, with one event also
 * sent to Facebook app events. Most methods build a fresh dictionary, usually holding the player's
 * GUID, and send it under the matching CustomeEvent name. CollectData4Begin receives outgoing
 * requests and keeps the ones it needs in fields. CollectData4Complete receives responses, reads
 * those fields to report mission results and publishing, then clears them, so a response is
 * reported only when its request went through CollectData4Begin first. Login responses set the
 * TalkingData account.
 */
using System.Collections.Generic;
using UnityEngine;
using Proto;
using Utility;
using Facebook.Unity;

public class TalkingDtatTools : Utility.Singleton<TalkingDtatTools>
{
    /// <summary>
    /// Account handle created on login; only its name is set afterwards.
    /// </summary>
    private TDGAAccount account;

    /// <summary>
    /// Set when a story level is entered and cleared once its clearing response is reported; it is
    /// public, so other code can read or reset it.
    /// </summary>
    public StoryLevelEnterRequest curStoryLevelEnterRequest;
    private EPublishLevelRequest ePublishLevelRequest;
    private EPassLevelRequest ePassLevelRequest;
    private ShopBuyRequest shopBuyRequest;

    private Dictionary<string, object> custome = new Dictionary<string, object>();

    /// <summary>
    /// Member names become TalkingData event IDs through ToString, so renaming a member changes the
    /// recorded event name.
    /// </summary>
    public enum CustomeEvent
    {
        LastPlayedLevel,   //谁在什么情况下玩了什么关卡
        PublishELevel, // 谁发布了什么关卡
        PlayELevel, // 谁玩了什么关卡通关了
        WatchAds4PassLevel, // 广告在 通关： 什么情况下播放 
        WatchAds4Store, // 广告在 商店：   什么情况下播放 
        WatchAds4PassELevel, // 广告在 通关自定义关卡：   什么情况下播放 
        WatchAds4MoreReward,   // 广告在 地图界面：   什么情况下播放 
        PlayerShit, // 谁什么情况下什么什么

        //拿EnterEditorLevel 和 LoadExistLevel 和 BrandNewLevel 比较 计算出「制作成功率」
        EEnterCreativeSpace, // 首页创造关卡按钮
        EEnterMoreLevels,   //关卡地图界面的更多关卡
        EEnterEditorLevel,  // 玩家确认进入编辑器场景的次数 【重点】
        ELoadExistLevel,  // 玩家确认在编辑器场景载入编辑草稿关卡 最终 【重点】
        ECreateBrandNewLevel,  // 玩家确认在编辑器场景创造编辑草稿关卡 【重点】
        ESaveLevel,  // 玩家点击发布地图按钮次数 【重点】

        EStatyTime,// 记录玩家在进入编辑器后待了多久

        ETrySkins,  //试玩皮肤触发次数
    }

    /// <summary>
    /// 玩家进入创造空间
    /// </summary>
    public void EEnterCreativeSpace()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("PlayerID", Utility.Singleton<PlayerMgr>.Instance.playerGUID);
        TalkingDataGA.OnEvent(CustomeEvent.EEnterCreativeSpace.ToString(), data);
    }

    public void EEnterEditorLevel()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("PlayerID", Utility.Singleton<PlayerMgr>.Instance.playerGUID);
        TalkingDataGA.OnEvent(CustomeEvent.EEnterEditorLevel.ToString(), data);
    }

    public void EEnterMoreLevels()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("PlayerID", Utility.Singleton<PlayerMgr>.Instance.playerGUID);
        TalkingDataGA.OnEvent(CustomeEvent.EEnterMoreLevels.ToString(), data);
    }

    public void ELoadExistLevel(string levelID)
    {
        // A null level ID is replaced by a fixed placeholder text so the event still carries a
        // LevelID value.
        if (levelID == null)
        {
            levelID = "空GUID";
        }
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("PlayerID", Utility.Singleton<PlayerMgr>.Instance.playerGUID);
        data.Add("LevelID", levelID);
        TalkingDataGA.OnEvent(CustomeEvent.ELoadExistLevel.ToString(), data);
    }

    public void ECreateBrandNewLevel()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("PlayerID", Utility.Singleton<PlayerMgr>.Instance.playerGUID);
        TalkingDataGA.OnEvent(CustomeEvent.ECreateBrandNewLevel.ToString(), data);
    }

    public void ESaveLevel()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("PlayerID", Utility.Singleton<PlayerMgr>.Instance.playerGUID);
        TalkingDataGA.OnEvent(CustomeEvent.ESaveLevel.ToString(), data);
    }

    public void EStatyTime(long statyTime)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("PlayerID", Utility.Singleton<PlayerMgr>.Instance.playerGUID);
        // The stay time is sent as a long under its own key; its unit is up to the caller.
        data.Add("EStatyTime", statyTime);
        TalkingDataGA.OnEvent(CustomeEvent.EStatyTime.ToString(), data);
    }

    public void ETrySkins()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("PlayerID", Utility.Singleton<PlayerMgr>.Instance.playerGUID);
        TalkingDataGA.OnEvent(CustomeEvent.ETrySkins.ToString(), data);
    }

    /// <summary>
    /// 玩家屎事件
    /// </summary>
    /// <param name="conent"></param>
    public void PlayerShit(string conent)
    {
        // This is the only event also sent to Facebook, passed with no value to sum and the same
        // parameters.
        Dictionary<string, object> customeData = new Dictionary<string, object>();
        customeData.Add("PlayerShit", conent);
        TalkingDataGA.OnEvent(CustomeEvent.PlayerShit.ToString(), customeData);
        FB.LogAppEvent(CustomeEvent.PlayerShit.ToString(), null, customeData);
    }

    /// <summary>
    /// 玩家最后玩了什么
    /// </summary>
    /// <param name="levelID"></param>
    public void MyLastPlayedLevel(int levelID)
    {
        // Levels whose trophy is Pass or Prefect are skipped, so only levels not yet cleared are
        // reported as last played.
        var pass = Singleton<RTDataManager>.Instance.UD_Level[levelID].curTrophy;
        if (pass == GlobalConfig.TrophyType.Pass || pass == GlobalConfig.TrophyType.Prefect)
        {
            return;
        }
        Dictionary<string, object> myLastPlayedLevel = new Dictionary<string, object>();
        myLastPlayedLevel.Add("LevelID", levelID);
        TalkingDataGA.OnEvent(CustomeEvent.LastPlayedLevel.ToString(), myLastPlayedLevel);
    }

    public void WatchAds(string adPoint)
    {
        Dictionary<string, object> customeData = new Dictionary<string, object>();
        customeData.Add("广告播放点", adPoint);
        // Unlike the other events, the ad point string itself is the event ID, and it is also
        // stored as a parameter.
        TalkingDataGA.OnEvent(adPoint, customeData);
        Debug.Log("记录广告播放：" + adPoint);
    }

    #region 玩家操作
    public void PublishELevel(string playerID)
    {
        Dictionary<string, object> customeData = new Dictionary<string, object>();
        // The argument is stored under "LevelID"; CollectData4Complete passes the publish
        // request's playerGUID here.
        customeData.Add("LevelID", playerID);
        TalkingDataGA.OnEvent(CustomeEvent.PublishELevel.ToString(), customeData);
    }

    public void PlayELevel(string passType, string levelID)
    {
        Dictionary<string, object> customeData = new Dictionary<string, object>();
        customeData.Add("LevelID", levelID);
        // passType is passed through as plain text under "IsPass".
        customeData.Add("IsPass", passType);
        TalkingDataGA.OnEvent(CustomeEvent.PlayELevel.ToString(), customeData);
    }
    #endregion

    #region 数据监测
    /// <summary>
    /// 在返回中统计
    /// </summary>
    public void CollectData4Complete(ProtoResponseBasic respon)
    {
        if (respon is LoginResponse)
        {
            LoginResponse _respon = (LoginResponse)respon;
            // A login without a GUID sets no account; a null or empty player name falls back to a
            // fixed default name.
            if (_respon.playerGUID == null)
            {
                return;
            }
            account = TDGAAccount.SetAccount(_respon.playerGUID);
            if (_respon.playerData.playerName == null || _respon.playerData.playerName == string.Empty)
            {
                account.SetAccountName("unNickName");
            }
            else
            {
                account.SetAccountName(_respon.playerData.playerName);
            }
            Debug.Log("Collect Data: LoginResponse");
        }
        else if (respon is StoryLevelClearingResponse)
        {
            // A story clear is reported only if its enter request was seen; a perfect clear counts
            // as completed and any other clear as failed with a reason. The request is then
            // dropped so a repeated response is not counted twice.
            if (curStoryLevelEnterRequest != null)
            {
                if (LevelLifeTime.Instance.levelCtrl.isPrefect)
                {
                    Debug.Log("完美");
                    TDGAMission.OnCompleted(curStoryLevelEnterRequest.levelId.ToString());
                }
                else
                {
                    Debug.Log("普通");
                    TDGAMission.OnFailed(curStoryLevelEnterRequest.levelId.ToString(), "普通通关");
                }
                curStoryLevelEnterRequest = null;
            }
        }
        else if (respon is EPublishLevelResponse)
        {
            // Same pairing as above: the stored publish request is reported once, then dropped.
            if (ePublishLevelRequest != null)
            {
                PublishELevel(ePublishLevelRequest.playerGUID);
                ePublishLevelRequest = null;
            }
        }
        else if (respon is StoryLevelHintResponse)
        {
            // Each hint response counts one use of the hint item.
            TDGAItem.OnUse("提示", 1);
        }
    }

    /// <summary>
    /// 在请求中统计
    /// </summary>
    public void CollectData4Begin(MsgCode msgCode, ProtoRequestBasic request)
    {
        // Publish, pass and shop requests are only kept for later; story entry alone reports at
        // once, starting a mission and logging the last played level.
        switch (msgCode)
        {
            case MsgCode.EPublishLevel:
                // Each cast assumes the message code matches the request type; a mismatch throws
                // InvalidCastException.
                ePublishLevelRequest = (EPublishLevelRequest)request;
                break;
            case MsgCode.EPasslevel:
                ePassLevelRequest = (EPassLevelRequest)request;
                break;
            case MsgCode.ShopBuy:
                shopBuyRequest = (ShopBuyRequest)request;
                break;
            case MsgCode.StoryLevelEnter:
                {
                    curStoryLevelEnterRequest = (StoryLevelEnterRequest)request;
                    TDGAMission.OnBegin(curStoryLevelEnterRequest.levelId.ToString());
                    MyLastPlayedLevel(curStoryLevelEnterRequest.levelId);
                }
                break;
            //提示处理
            case MsgCode.StoryLevelHint:
                // Hint requests do nothing here; hints are counted when the response arrives.
                break;
            default:
                break;
        }
    }

    #endregion
}
