/*
 * Uploads bytes to port 9090 of the asset server. UploadingData wraps the path and bytes in
 * AssetUploadingData and serialises that to JSON with JsonUtility. The JSON is UTF-8 encoded and
 * sent with PUT from a coroutine run on StaticUpdater.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using Utility;
using System.Text;
using System;

public class ResourceUploadingHttpManager : Singleton<ResourceUploadingHttpManager>
{
    struct UploadingDataBuffer
    {
        public byte[] data;
        public Action callBack;
        public string url;
    }

    [Serializable]
    public class AssetUploadingData
    {
        public string levelGUID;
        public byte[] testData;
    }

    private string uploadingServerUrl;

    public ResourceUploadingHttpManager()
    {
        uploadingServerUrl = Singleton<GameConfigManager>.Instance.assetServer + ":9090/";
        Debug.Log(uploadingServerUrl);
    }

    public void UploadingData(byte[] data, string path, Action callBack)
    {
        UploadingDataBuffer buffer;
        buffer = new UploadingDataBuffer();
        buffer.callBack = callBack;
        // Every upload targets the same server root; the path travels in the body's levelGUID
        // field, not in the URL.
        buffer.url = uploadingServerUrl;
        string josn = JsonUtility.ToJson(new AssetUploadingData() { levelGUID = path, testData = data });
        buffer.data = Encoding.UTF8.GetBytes(josn);
        Singleton<StaticUpdater>.Instance.StartCoroutine(UToS(buffer));
    }

    private IEnumerator UToS(UploadingDataBuffer buffer)
    {
        UnityWebRequest uwr = UnityWebRequest.Put(buffer.url, buffer.data);
        AsyncOperation async = uwr.Send();
        // Yielding the operation suspends the coroutine until the request completes.
        yield return async;


        // A failed upload is not reported as done.
        if (uwr.isError || uwr.responseCode != 200)
        {
            Debug.Log("亲求错误" + uwr.error + "    " + uwr.responseCode);
            yield break;
        }
        // Callback exceptions are logged rather than propagated out of the coroutine.
        try
        {
            if (buffer.callBack != null)
            {
                buffer.callBack();
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    } 
}
