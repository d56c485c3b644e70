namespace Proto
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    /// <summary>
    /// 获取我的关卡请求
    /// </summary>
    [System.Serializable]
    public class EMySpaceRequest : ProtoRequestBasic
    {
    }

    /// <summary>
    /// 获取我的关卡响应
    /// </summary>
    [System.Serializable]
    public class EMySpaceResponse : ProtoResponseBasic
    {
        /// <summary>
        /// 我的关卡
        /// </summary>
        public List<ELevelData> myLevel = new List<ELevelData>();
    }

    /// <summary>
    /// 获取更多我的关卡
    /// </summary>
    [System.Serializable]
    public class EFindMySpaceMoreLevelRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 当前跳过的数量
        /// </summary>
        public int skipIndex;

        /// <summary>
        /// 卡关类型1 story 2 custom
        /// </summary>
        public int levelType;
    }
    /// <summary>
    /// Paged by skipIndex in the request, which is the number of levels already loaded.
    /// </summary>
    [System.Serializable]
    public class EFindMySpaceMoreLevelResponse:ProtoResponseBasic
    {
        /// <summary>
        /// 卡关数据
        /// </summary>
        public List<ELevelData> levelData = new List<ELevelData>();
    }


    /// <summary>
    /// Online level browse. currIndex selects the page, and filtrateName narrows by level name.
    /// </summary>
    [System.Serializable]
    public class EInternetLevelRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 卡关类型1 story 2 custom
        /// </summary>
        public int levelType;

        /// <summary>
        /// 卡关标签1 推荐 2 最多赞 3 最多挑战 4 热门
        /// </summary>
        public int levelTag;

        /// <summary>
        /// 卡关状态 1 全部 2 已通关 3 未通关
        /// </summary>
        public int cusType;

        /// <summary>
        /// 页数
        /// </summary>
        public int currIndex;

        /// <summary>
        /// 关卡名字
        /// </summary>
        public string filtrateName;
    }
    [System.Serializable]
    public class EInternetLevelResponse : ProtoResponseBasic
    {
        /// <summary>
        /// 卡关详情
        /// </summary>
        public List<ELevelData> levelData = new List<ELevelData>();
    }


    /// <summary>
    /// Level summary shared by browse, search, my-space and progress-transfer replies.
    /// </summary>
    [System.Serializable]
    public class ELevelData
    {
        /// <summary>
        /// 关卡名称
        /// </summary>
        public string levelName;

        /// <summary>
        /// 关卡拥有者
        ///levelOwner 如果为空，这表示是外面的关
        /// </summary>
        public string levelOwner;

        /// <summary>
        /// 关卡状态  0草稿  1审核中 2已公开
        /// </summary>
        public byte levelStatus;

        /// <summary>
        /// Server-side timestamp. The unit and epoch are set by the server.
        /// </summary>
        public long updateTime;

        /// <summary>
        /// 卡关截图地址（服务器端生成）
        /// </summary>
        public string picUri;

        /// <summary>
        /// 关卡ID 
        /// </summary>
        public string levelGUID;

        /// <summary>
        /// 关卡点赞次数
        /// </summary>
        public int likeCount;

        /// <summary>
        /// 关卡Cube数量
        /// </summary>
        public int cubeCount;

        /// <summary>
        /// 关卡通关次数
        /// </summary>
        public int passCount;

        /// <summary>
        /// 关卡挑战次数
        /// </summary>
        public int challengeCount;

        /// <summary>
        /// 关卡类型 1story 2 cus
        /// </summary>
        public int levelType;

        /// <summary>
        /// 关卡通关状态 1 通关 2 未过
        /// </summary>
        public int playerPassState;

        /// <summary>
        /// 玩家Guid
        /// </summary>
        public string playerGUID;

        /// <summary>
        /// 关卡标签1 推荐 2 最多赞 3 最多挑战 4 热门
        /// </summary>
        public int levelTag;

        /// <summary>
        /// Background skin id, the same value sent in ESaveLevelRequest and EPublishLevelRequest.
        /// </summary>
        public int bgSkinId;
        /// <summary>
        /// 卡关故事
        /// </summary>
        public string levelStory;

        /// <summary>
        /// unity存储格式的gson
        /// </summary>
        public string levelDataJson;
    }
}
