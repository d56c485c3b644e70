/*
 * Reuses HttpManager against the pay server URL from GameConfigManager, reached through its own
 * lazily created static instance, which the pay verification senders use.
 */
using UnityEngine;
using UnityEngine.Networking;
using Utility;
using PayProto;

public class PayHttpManager : HttpManager
{
    private static PayHttpManager m_instance;

    public PayHttpManager()
    {
        serverUrl = Singleton<GameConfigManager>.Instance.payServer;
        Debug.Log(serverUrl);
    }

    public static PayHttpManager Instance
    {
        get
        {
            if (m_instance == null){
                m_instance = new PayHttpManager();
            }
            return m_instance;
        }
    }
}
