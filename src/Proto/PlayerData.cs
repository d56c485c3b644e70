namespace Proto
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;


    /// <summary>
    /// Full player save sent with login and progress transfer. The list fields start empty, so
    /// missing JSON keys leave empty lists and never null.
    /// </summary>
    [System.Serializable]
    public class PlayerData
    {
        /// <summary>
        /// 体力数
        /// </summary>
        public int vit;

        /// <summary>
        /// 体力上次更新时间
        /// </summary>
        public long lastStaminaTime;

        /// <summary>
        /// 系统当前时间
        /// </summary>
        public long systemCurrTime;

        /// <summary>
        /// 金币数量
        /// </summary>
        public int coins;

        /// <summary>
        /// 提示符数量
        /// </summary>
        public int hintCount;

        /// <summary>
        /// 是否移除广告
        /// </summary>
        public bool isAdsRemove;

        /// <summary>
        /// 是否登录facebook
        /// </summary>
        public bool isLoginFacebook;
        /// <summary>
        /// 无限体力剩余时间
        /// </summary>
        public long infiniteVitSurplusTime;
        /// <summary>
        /// 玩家名称
        /// </summary>
        public string playerName;
        /// <summary>
        /// Facebook Id
        /// </summary>
        public string fbId;
        /// <summary>
        /// 皮肤id
        /// </summary>
        public int playerSkinId;
        /// <summary>
        /// 已收藏的卡关
        /// </summary>
        public List<string> myCollectLevel = new List<string>();

        /// <summary>
        /// 点赞过的卡关
        /// </summary>
        public List<string> myLikeLevel = new List<string>();

        /// <summary>
        /// 已通过的故事关卡
        /// </summary>
        public List<StoryLevelData> passStoryLevel = new List<StoryLevelData>();
        
        /// <summary>
        /// 拥有的皮肤列表
        /// </summary>
        public List<int> ownSkin = new List<int>();
        /// <summary>
        /// 联网数据
        /// </summary>
        public List<SyncDataResponse> syncData = new List<SyncDataResponse>();

        /// <summary>
        /// 获取体力奖励
        /// </summary>
        public bool isGetReward;

        /// <summary>
        /// 获取体力剩余时间
        /// </summary>
        public long nextRewardTime;

        /// <summary>
        /// 是否开启活动
        /// </summary>
        public bool isOpenActivity;

        /// <summary>
        /// 商店冷却时间
        /// </summary>
        public List<ShopCoolingTime> shopCoolingTime = new List<ShopCoolingTime>();

        /// <summary>
        /// 最近模拟的卡关
        /// </summary>
        public List<RecentlyPlayedInfo> recentlyLevel = new List<RecentlyPlayedInfo>();
    }
}
