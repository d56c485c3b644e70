namespace Proto
{
    using System;
    using UnityEngine;

    /// <summary>
    /// 激励视频完成请求
    /// </summary>
    [System.Serializable]
    public class AdsRewardRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 卡关id
        /// </summary>
        public string levelID;
    }
    /// <summary>
    /// 激励视频响应
    /// </summary>
    [System.Serializable]
    public class AdsRewardResponse : ProtoResponseBasic
    {

    }



    /// <summary>
    /// 轮盘奖励请求
    /// </summary>
    [System.Serializable]
    public class EverydayRewardRequest : ProtoRequestBasic
    {

    }
    /// <summary>
    /// 轮盘奖励响应
    /// </summary>
    [System.Serializable]
    public class EverydayRewardResponse : ProtoResponseBasic
    {
        /// <summary>
        /// 下次领取时间
        /// </summary>
        public long nextRewardTime;
    }

    /// <summary>
    /// 袜子奖励请求
    /// </summary>
    [System.Serializable]
    public class SocksRewardRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 获袜子数量
        /// </summary>
       public int coni;
    }
    /// <summary>
    /// 袜子奖励响应
    /// </summary>
    [System.Serializable]
    public class SocksRewardResponse : ProtoResponseBasic
    {

    }
}
