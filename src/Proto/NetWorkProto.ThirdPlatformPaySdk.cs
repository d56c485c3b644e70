namespace Proto
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    /// <summary>
    /// 绑定FB请求
    /// </summary>
    [System.Serializable]
    public class BindFacebookRequest : ProtoRequestBasic
    {
        /// <summary>
        /// Facebook ID,如果是新账号绑定
        /// </summary>
        public string fbUserId;
        /// <summary>
        /// 是否忽略冲突
        /// </summary>
        public bool ignoreOtherBind;
    }

    /// <summary>
    /// Settles a store order with the payload, order id and receipt from the store.
    /// </summary>
    [System.Serializable]
    public class OrderSettlementRequest : ProtoRequestBasic
    {
        /// <summary>
        /// Whether the store purchase succeeded.
        /// </summary>
        public bool isSuccessful;

        /// <summary>
        /// 透传过去的参数
        /// </summary>
        public string payload;
        /// <summary>
        /// 积分商城的id
        /// </summary>
        public int shopId;

        /// <summary>
        /// 获取商品订单ID
        /// </summary>
        public string orderId;

        /// <summary>
        /// 收据
        /// </summary>
        public string receipts;
      
    }

	/// <summary>
	/// Empty reply. Success is read from resultCode.
	/// </summary>
	[System.Serializable]
    public class OrderSettlementResponse : ProtoResponseBasic
    {

    }

    /// <summary>
    /// 绑定FB响应
    /// </summary>
    [System.Serializable]
    public class BindFacebookResponse : ProtoResponseBasic
    {
    
    }

    /// <summary>
    /// 获取玩家转移码请求
    /// </summary>
    [System.Serializable]
    public class PlayerCodeRequest : ProtoRequestBasic
    {
    
    }
    /// <summary>
    /// 获取玩家转移码响应
    /// </summary>
    [System.Serializable]
    public class PlayerCodeResponse : ProtoResponseBasic
    {
        /// <summary>
        /// 传送代码
        /// </summary>
        public int playerCode;
        /// <summary>
        /// 剩余时间 秒
        /// </summary>
        public long remainingSecond;
    }
    /// <summary>
    /// Redeems a transfer code from PlayerCodeResponse on another device.
    /// </summary>
    [System.Serializable]
    public class TransferProgressRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 传送代码
        /// </summary>
        public int playerCode;
    }
    /// <summary>
    /// Class name is spelled Respons, and GetResponseType refers to that exact name.
    /// </summary>
    [System.Serializable]
    public class TransferProgressRespons : ProtoResponseBasic
    {
        /// <summary>
        /// 新的GUID
        /// </summary>
        public string newGuid;

        /// <summary>
        /// 玩家数据
        /// </summary>
        public PlayerData playerData;

        /// <summary>
        /// 关卡数据
        /// </summary>
        public List<ELevelData> levelData = new List<ELevelData>();
    }

    /// <summary>
    /// fb转移进度
    /// </summary>
    [System.Serializable]
    public class TransferProgressWithFBRequest : ProtoRequestBasic
    {
        /// <summary>
        /// Fb转移
        /// </summary>
        public string fbId;

    }

    /// <summary>
    /// Facebook-based transfer. Same fields as TransferProgressRespons.
    /// </summary>
    [System.Serializable]
    public class TransferProgressWithFBRespons : ProtoResponseBasic
    {
        /// <summary>
        /// 新的GUID
        /// </summary>
        public string newGuid;

        /// <summary>
        /// 玩家数据
        /// </summary>
        public PlayerData playerData;

        /// <summary>
        /// 关卡数据
        /// </summary>
        public List<ELevelData> levelData = new List<ELevelData>();
    }
}
