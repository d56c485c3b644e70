using System;
using System.IO;
using UnityEngine;

namespace Utility
{
    /// <summary>
    /// Loads assets by name from Resources: "X.prefab" gives a new instance of the view
    /// Prefabs/X, any other name the text asset at that path (extension dropped).
    /// </summary>
    public class AssetsManagerFor5 : Singleton<AssetsManagerFor5>
    {
        public void AddAssetTask(string assetName, Action<UnityEngine.Object, object> callBack, object userData = null)
        {
            string path = Path.ChangeExtension(assetName, null);
            UnityEngine.Object obj;
            if (assetName.EndsWith(".prefab"))
            {
                GameObject prefab = Resources.Load<GameObject>("Prefabs/" + path);
                obj = prefab == null ? null : UnityEngine.Object.Instantiate(prefab);
            }
            else
            {
                obj = Resources.Load<TextAsset>(path);
            }
            if (obj == null)
            {
                Debug.LogError("AssetsManagerFor5: no asset " + assetName);
                return;
            }
            if (callBack != null)
            {
                callBack(obj, userData);
            }
        }
    }
}
