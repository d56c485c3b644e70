// Stand-in for the asset server: keeps what ResourceUploadingHttpManager uploads (a PUT of
// AssetUploadingData JSON, stored under its levelGUID) and serves it back to
// ResourceDownloadHttpManager's GET. The settings' assetServer is http://127.0.0.1:port/folder:
// uploads come to "/folder:9090/", downloads ask "/folder/<path>"; 404 for a path never uploaded.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class AssetServer : HttpStandIn
{
    public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

    protected override byte[] Answer(string method, string path, byte[] body, ref int status)
    {
        if (method == "PUT")
        {
            var upload = JsonUtility.FromJson<ResourceUploadingHttpManager.AssetUploadingData>(Encoding.UTF8.GetString(body));
            files[upload.levelGUID] = upload.testData;
            return null;
        }
        // Drop the folder: "/folder/a/b.png" is stored as "a/b.png".
        string key = path.Substring(path.IndexOf('/', 1) + 1);
        byte[] data;
        if (!files.TryGetValue(key, out data))
        {
            status = 404;
        }
        return data;
    }
}
