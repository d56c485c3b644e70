namespace Proto
{
    using System;
    using Utility;
    using UnityEngine;

    /// <summary>
    /// 玩家名称修改请求
    /// </summary>
    [System.Serializable]
    public class AlterPlayerNameRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 修改的玩家名
        /// </summary>
        public string playerName;
    }
    /// <summary>
    /// 玩家名称修改响应
    /// </summary>
    [System.Serializable]
    public class AlterPlayerNameResponse : ProtoResponseBasic
    {
    }
    /// <summary>
    /// Story level ids are int, unlike the GUID strings used for custom levels.
    /// </summary>
    [System.Serializable]
    public class StoryLevelEnterRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 关卡id
        /// </summary>
        public int levelId;
    }
    /// <summary>
    /// adsRewardType reports how entry was paid, by stamina or a free skip, or by a rewarded video.
    /// </summary>
    [System.Serializable]
    public class StoryLevelEnterResponse : ProtoResponseBasic
    {
        /// <summary>
        /// 玩家当前体力数
        /// </summary>
        public int playerStamina;

        /// <summary>
        /// 返回卡关类型（1 扣除行为力 2免费跳过  3激励视频跳过）
        /// </summary>
        public int adsRewardType;
    }
    /// <summary>
    /// 卡关胜利请求
    /// </summary>
    [System.Serializable]
    public class StoryLevelClearingRequest:ProtoRequestBasic
    {
        /// <summary>
        /// 卡关id
        /// </summary>
        public int levelID;

        /// <summary>
        /// 使用Block数
        /// </summary>
        public int useBlockCount;

        /// <summary>
        /// 是否完美过关
        /// </summary>
        public bool isPerfect;

    }
    /// <summary>
    /// 卡关胜利响应
    /// </summary>
    [System.Serializable]
    public class StoryLevelClearingResponse:ProtoResponseBasic
    {
        /// <summary>
        /// 跳关类型 1 减体力 2 免费跳关
        /// </summary>
        public int adsRewardType;
    }

    /// <summary>
    /// Spends a hint on a story level. The reply holds the remaining count.
    /// </summary>
    [System.Serializable]
    public class StoryLevelHintRequest:ProtoRequestBasic
    {
        /// <summary>
        /// 卡关id
        /// </summary>
        public int levelID;
    }
    /// <summary>
    /// currHint replaces the local hint count.
    /// </summary>
    [System.Serializable]
    public class StoryLevelHintResponse : ProtoResponseBasic
    {
        /// <summary>
        /// 当前剩余提示符数量
        /// </summary>
        public int currHint;
    }
}
