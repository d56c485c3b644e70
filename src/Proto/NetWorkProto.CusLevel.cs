namespace Proto
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// 修改卡关名称请求
    /// </summary>
    [System.Serializable]
    public class EAlterLevelNameRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 关卡id
        /// </summary>
        public string levelGUID;
        /// <summary>
        /// 修改的关卡名
        /// </summary>
        public string alterName;
    }

    /// <summary>
    /// Empty replies still need their own class so GetResponseType has a distinct type per code.
    /// </summary>
    [System.Serializable]
    public class EAlterLevelNameResponse:ProtoResponseBasic
    {

    }



    /// <summary>
    /// 删除关卡请求
    /// </summary>
    [System.Serializable]
    public class EDeleteLevelRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 主键
        /// </summary>
        public string levelGUID;

    }

    /// <summary>
    /// 删除关卡响应
    /// </summary>
    [System.Serializable]
    public class EDeleteLevelResponse : ProtoResponseBasic
    {


    }

    /// <summary>
    /// 保存卡关请求
    /// </summary>
    [System.Serializable]
    public class ESaveLevelRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 更新的关卡guid
        /// </summary>
        public string levelGUID;

        /// <summary>
        /// 关卡Gson
        /// </summary>
        public string levelDataJson;

        /// <summary>
        /// 关卡名字
        /// </summary>
        public string levelName;

        /// <summary>
        /// 关卡类型
        /// </summary>
        public int levelType;

        /// <summary>
        /// 关卡背景id
        /// </summary>
        public int bgSkinId;
    }

    /// <summary>
    /// 保存卡关响应
    /// </summary>
    [System.Serializable]
    public class ESaveLevelResponse : ProtoResponseBasic
    {
        /// <summary>
        /// 关卡guid
        /// </summary>
        public string levelGUID;
    }


    /// <summary>
    /// Like (praise) request for a user-made level, identified by its GUID.
    /// </summary>
    [System.Serializable]
    public class ELevelPraiseRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 卡关id
        /// </summary>
        public string levelGUID;
    }

    [System.Serializable]
    public class ELevelPraiseResponse : ProtoResponseBasic
    {

    }

    /// <summary>
    /// Starts a custom level. The reply carries the map and the ad reward type.
    /// </summary>
    [System.Serializable]
    public class EChallengeLevelRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 关卡guid
        /// </summary>
        public string levelGUID;
    }
    [System.Serializable]
    public class EChallengeLevelResponse : ProtoResponseBasic
    {
        /// <summary>
        /// 开始游戏需要的Map
        /// （map序列服务器不做逻辑处理，默认开始游戏需要的map，意为起始点、终点、中间cube序列）
        /// </summary>
        public string levelJsonData;

        /// <summary>
        /// 返回激励视频类型
        /// </summary>
        public int adsRewardType;
    }
    /// <summary>
    /// Fetches only the level map JSON, without the challenge bookkeeping.
    /// </summary>
    [System.Serializable]
    public class EPullLevelJsonRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 卡关id
        /// </summary>
        public string  levelGUID;
    }
    [System.Serializable]
    public class EPullLevelJsonResponse : ProtoResponseBasic
    {
        /// <summary>
        /// 开始游戏需要的Map
        /// （map序列服务器不做逻辑处理，默认开始游戏需要的map，意为起始点、终点、中间cube序列）
        /// </summary>
        public string levelJsonData;
    }

    /// <summary>
    /// Clear report for a custom level. isPass marks a free skip, and blockCount is the number of
    /// cubes used.
    /// </summary>
    [System.Serializable]
    public class ELevelClearingRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 卡关id
        /// </summary>
        public string levelGUID;

        /// <summary>
        /// 是否免费跳过
        /// </summary>
        public bool isPass;

        /// <summary>
        /// 使用cube数量
        /// </summary>
        public int blockCount;
    }

    /// <summary>
    /// See the comment below for the adsRewardType values.
    /// </summary>
    [System.Serializable]
    public class ELevelClearingResponse : ProtoResponseBasic
    {
        /// <summary>
        /// 体力扣除类型  1有体力扣体力 2 激励视频跳过 3免费次数跳过
        /// </summary>
        public int adsRewardType;
    }


    /// <summary>
    /// Saves or unsaves a level: isCollect true adds it, false removes it.
    /// </summary>
    [System.Serializable]
    public class ECollectLevelRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 卡关id
        /// </summary>
        public string levelGUID;

        /// <summary>
        /// true 搜藏false 取消
        /// </summary>
        public bool isCollect;
    }
    [System.Serializable]
    public class ECollectLevelResponse : ProtoResponseBasic
    {
    }
    /// <summary>
    /// Pass record sent after clearing a custom level.
    /// </summary>
    [System.Serializable]
    public class EPassLevelRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 通关卡id
        /// </summary>
        public string levelGUID;
        /// <summary>
        /// 通关关卡最少block使用数量
        /// </summary>
        public int passBlockCount;
        /// <summary>
        /// 卡关名称
        /// </summary>
        public string levelName;
    }
    /// <summary>
    /// Empty reply. Only resultCode and errorCode matter.
    /// </summary>
    [System.Serializable]
    public class EPassLevelResponse:ProtoResponseBasic
    {
    
    }


    /// <summary>
    /// Publish request. passBlockCount is checked on the server, so it must be the count actually
    /// used.
    /// </summary>
    [System.Serializable]
    public class EPublishLevelRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 通关关卡id
        /// </summary>
        public string levelGUID;

        /// <summary>
        /// 发布关卡最少block使用数量
        /// （服务器校验） 
        /// </summary>
        public int passBlockCount;

        /// <summary>
        /// 关卡名称
        /// </summary>
        public string levelName;

        /// <summary>
        /// 卡关 Gson
        /// </summary>
        public string levelDataJson;

        /// <summary>
        ///  0草稿  2已公开
        /// </summary>
        public int levelType;
        /// <summary>
        /// 卡关标签
        /// </summary>
        public int levelTag;

        /// <summary>
        /// 关卡背景id
        /// </summary>
        public int bgSkinId;

        /// <summary>
        /// ugc卡关的文本化的评论信息
        /// </summary>
        public string levelMassge;


      
        /// <summary>
        /// 创作者故事
        /// </summary>
        public string levelStory;
    }
    /// <summary>
    /// Empty reply. Success is read from resultCode.
    /// </summary>
    [System.Serializable]
    public class EPublishLevelResponse : ProtoResponseBasic
    {

    }
    /// <summary>
    /// Search by name. The reply returns the ordered search history.
    /// </summary>
    [System.Serializable]
    public class ESearchLevelRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 玩家存储的搜索历史详情id（为控制搜索数量，最多5条）（暂定）
        /// </summary>
        public string levelGUID;

        /// <summary>
        /// 搜索内容
        /// </summary>
        public string searchName;
    }
    /// <summary>
    /// Reply with the ordered search history list.
    /// </summary>
    [System.Serializable]
    public class ESearchLevelResponse : ProtoResponseBasic
    {
        /// <summary>
        /// 排序后的搜索历史
        /// </summary>
        public List<ELevelData> myHistoryLevel = new List<ELevelData>();
    }
}
