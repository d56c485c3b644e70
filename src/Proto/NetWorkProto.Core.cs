namespace Proto
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// 请求基类
    /// </summary>
    [System.Serializable]
    public class ProtoRequestBasic
    {
        /// <summary>
        /// 玩家id
        /// </summary>
        public string playerGUID;

        /// <summary>
        /// 登录后用于数据交互的Token
        /// </summary>
        public string token;

        /// <summary>
        /// 设备唯一标识符
        /// </summary>
        public string deviceUniqueIdentifier;
    }

    /// <summary>
    /// 返回基类
    /// </summary>
    [System.Serializable]
    public class ProtoResponseBasic
    {
        /// <summary>
        /// 0 success
        /// 1 离线
        /// 2 fail
        /// </summary>
        public int resultCode;

        /// <summary>
        /// 错误码，1在桩
        /// 2验签失败
        /// </summary>
        public int errorCode;

        /// <summary>
        /// 玩家id
        /// </summary>
        public string playerGUID;

        /// <summary>
        /// 登录后用于数据交互的Token
        /// </summary>
        public string token;
    }

    /// <summary>
    /// Every request and reply is [Serializable] with public fields so that JsonUtility, which
    /// ignores properties and dictionaries, can read and write them.
    /// </summary>
    [System.Serializable]
    public class ChangePlayerSkinRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 需要更换的皮肤ID
        /// </summary>
        public int skinID;
    }
    [System.Serializable]
    public class ChangePlayerSkinResponse : ProtoResponseBasic
    {
    }

    [System.Serializable]
    public class GetArrivedRewardRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 原创卡关id
        /// </summary>
        public int levelID;
    }
    [System.Serializable]
    public class GetArrivedRewardResponse : ProtoResponseBasic
    {
    }


    [System.Serializable]
    public class LoginRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 存档拼接json字符串
        /// </summary>
        public string syncGameData;
        /// <summary>
        /// 账号 （非首次登陆为空）
        /// </summary>
        public string account;
    }
    /// <summary>
    /// Login reply carrying the full player save. The field keeps its value when the JSON omits it,
    /// and it is null when the key is missing.
    /// </summary>
    [System.Serializable]
    public class LoginResponse : ProtoResponseBasic
    {
        public PlayerData playerData;
    }

    /// <summary>
    /// levelID is a string here, while story-level ids elsewhere are int.
    /// </summary>
    [System.Serializable]
    public class RecentlyPlayedInfo
    {
        /// <summary>
        /// 关卡id
        /// </summary>
        public string levelID;

        /// <summary>
        /// 模拟器状态 0 编辑器模拟  1编辑器游玩模拟 2 玩法模拟 3拼接
        /// </summary>
        public int recentlyType;

        /// <summary>
        /// 卡关名字
        /// </summary>
        public string levelName;

        /// <summary>
        /// 模拟玩家名字
        /// </summary>
        public string playerName;

        /// <summary>
        /// 卡关类别
        /// </summary>
        public int levelType;

    }

    [System.Serializable]
    public class MoreRewardsRequest:ProtoRequestBasic
    {
        /// <summary>
        /// 卡关id
        /// </summary>
        public string levelGUID;
    }
    [System.Serializable]
    public class MoreRewardsResponse:ProtoResponseBasic
    {

    }

    /// <summary>
    /// Per-shop cooldown entry inside PlayerData.
    /// </summary>
    [System.Serializable]
    public class ShopCoolingTime
    {
     
        /// <summary>
        /// 商店id
        /// </summary>
        public int shopId;

        /// <summary>
        /// 冷却结束时间
        /// </summary>
        public long finishTiem;
    }

    /// <summary>
    /// Generic sync entry: behaviorType selects how the string parameters in param are read.
    /// </summary>
    [System.Serializable]
    public class SyncDataResponse
    {
        /// <summary>
        /// 行为类
        /// </summary>
        public int behaviorType;


        /// <summary>
        /// Initialised so the list is never null, even when the JSON omits it.
        /// </summary>
        public List<string> param = new List<string>();
    }

    [System.Serializable]
    public class ItemData
    {
        /// <summary>
        /// 物品Id
        /// </summary>
        public int itemId;

        /// <summary>
        /// 物品数量
        /// </summary>
        public int itemCount;
    }

    [System.Serializable]
    public class StoryLevelData
    {
        /// <summary>
        /// 关卡id
        /// </summary>
        public int levelID;
        /// <summary>
        /// 0 未玩   1普通 2完美
        /// </summary>
        public int levelState;

        /// <summary>
        /// 历史最佳通关
        /// </summary>
        public int passGrade;

        /// <summary>
        /// 是否已领取完美奖励
        /// </summary>
        public bool isGetArrivedReward;
    }
}
