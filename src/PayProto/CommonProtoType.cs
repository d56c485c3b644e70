/*
 * Serializable base types for pay messages: requests carry only the player GUID, and responses add
 * result and error codes.
 */
using Proto;
using System;
using UnityEngine;
using Utility;

namespace PayProto
{
    #region 请求
    [Serializable]
    public class ProtoRequestBasic
    {
        public string playerGUID;
    }

    #endregion

    #region 响应

    [Serializable]
    public class ProtoResponseBasic
    {
        public int resultCode;
        public int errorCode;
        public string playerGUID;
    }
    #endregion
}
