namespace Proto
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// 购买请求
    /// </summary>
    [System.Serializable]
    public class ShopBuyRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 购买商品列表
        /// </summary>
        public List<int> buyIDs = new List<int>();
    }
    /// <summary>
    /// 购买响应
    /// </summary>
    [System.Serializable]
    public class ShopBuyResponse:ProtoResponseBasic
    {
        /// <summary>
        /// 广告冷却时间
        /// </summary>
        public long adsCDTime;

    }
}
