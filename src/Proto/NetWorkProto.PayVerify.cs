namespace Proto
{
    using System;
    using UnityEngine;

    /// <summary>
    /// 支付校验请求
    /// </summary>
    [System.Serializable]
    public class PayRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 订单证据json
        /// </summary>
        public string evidenceJson;
        /// <summary>
        /// 客户端iP
        /// </summary>
        public string serIp;

    }

    /// <summary>
    /// 支付校验响应
    /// </summary>
    [System.Serializable]
    public class PayResponse : ProtoResponseBasic
    {


    }

    /// <summary>
    /// 支付校验请求
    /// </summary>
    [System.Serializable]
    public class PayIosRequest : ProtoRequestBasic
    {
        /// <summary>
        /// 订单证据json
        /// </summary>
        public string evidenceJson;
        /// <summary>
        /// 客户端iP
        /// </summary>
        public string serIp;

    }

    /// <summary>
    /// 支付校验响应
    /// </summary>
    [System.Serializable]
    public class PayIosResponse : ProtoResponseBasic
    {


    }



    /// <summary>
    /// These pay types have no entry in GetResponseType, so a reply under such a code would decode
    /// as the base class.
    /// </summary>
    [System.Serializable]
    public class PaySTSRequest : ProtoRequestBasic
    {
        /// <summary>
        /// Spelled itemOdreId; the JSON key matches the field name as written, so renaming it
        /// changes the wire format.
        /// </summary>
        public string itemOdreId;
        public string itemId;
        public string proof;
    }

    /// <summary>
    /// Empty reply to the payment verification request.
    /// </summary>
    [System.Serializable]
    public class PaySTSResponse : ProtoResponseBasic
    {

    }



}
