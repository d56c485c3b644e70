/*
 * Downloads files from the asset server. DownloadData builds a DownloadDataBuffer with the full
 * URL and the callback, starts the UToS coroutine on StaticUpdater, and returns the buffer at
 * once. Callers can poll its progress while the request runs. The coroutine then passes the bytes,
 * or null on failure, to the callback.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using Utility;
using System;

public class ResourceDownloadHttpManager : Singleton<ResourceDownloadHttpManager>
{
    private string downloadServerUrl;
    private byte[] myData = new byte[655355];

    public ResourceDownloadHttpManager()
    {
        downloadServerUrl = Singleton<GameConfigManager>.Instance.assetServer + "/";
    }
    public DownloadDataBuffer DownloadData(string path, Action<byte[]> callBack)
    {
        DownloadDataBuffer buffer = new DownloadDataBuffer();
        buffer.dowmCallBack = callBack;

        // The path is appended to the asset server root plus "/", so "a/b.png" becomes root +
        // "/a/b.png".
        buffer.url = downloadServerUrl + path;
        Singleton<StaticUpdater>.Instance.StartCoroutine(UToS(buffer));
        return buffer;
    }

    private IEnumerator UToS(DownloadDataBuffer buffer)
    {
        UnityWebRequest uwr = UnityWebRequest.GetTexture(buffer.url);

        AsyncOperation async = uwr.Send();
        while (!async.isDone)
        {
            buffer.progress = async.progress;
            yield return 0;
        }

        // Network errors, and any status other than 200, reach the callback as null, so callers
        // must handle a null array.
        if (uwr.isError || uwr.responseCode != 200)
        {
            Debug.Log("亲求错误" + uwr.error + "    " + uwr.responseCode + "   " + buffer.url);
            if (buffer.dowmCallBack != null)
            {
                buffer.dowmCallBack(null);
            }
            yield break;
        }
        byte[] downData = uwr.downloadHandler.data;
        // Exceptions thrown by the callback are logged instead of escaping the coroutine.
        try
        {
            if (buffer.dowmCallBack != null)
            {
                buffer.dowmCallBack(downData);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    public class MyDownloadHandlerScript : DownloadHandlerScript
    {
        public MyDownloadHandlerScript(byte[] preallocatedBuffer) : base(preallocatedBuffer) { }
    }
    public class DownloadDataBuffer
    {
        public float progress;
        public string url;
        public Action<byte[]> dowmCallBack;
    }
}
