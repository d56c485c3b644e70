/*
 * Request and reply for creating a store order: the request names the shop item, and the reply
 * returns a payload string.
 */
namespace Proto
{
    using System;
    using UnityEngine;

    [System.Serializable]
    public class PlayOrderCreateRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 购买商品id
        /// </summary>
        public int shopId;
    }
    [System.Serializable]
    public class PlayOrderCreateResponse : ProtoResponseBasic
    {
        public string payload;
    }

}
