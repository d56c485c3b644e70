/*
 * Static helpers used across the game: time and number formatting, thin wrappers over
 * UnityEngine.Random, string-to-enum and vector-to-string conversion, copying typed entries out of
 * config maps, plain UTF-8 file save and load, and a copy of a LevelData asset. The Helper
 * extension class adds a hierarchy-wide alpha fade built on TweenAlpha, name lookups over
 * transform hierarchies, component get-or-add, boxed-equality array search and recursive layer
 * setting. RandomRangeNotValue relies on Helper.Contains, and SetActive relies on
 * AddOrGetComponent. Every member is static and they share no state.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System;
using System.IO;
using System.Linq;
using Utility;

public class GlobalHelper
{
    public static string GetTimeLabel(float time, bool isHour = true)
    {
        if (isHour)
        {
            // The int cast drops the fraction of a second; e.g. 3725.9 gives hour 1, minute (3725
            // % 3600) / 60 = 2, second 125 % 60 = 5, shown as "01:02:05".
            int hour = (int)time / 3600;
            int minute = (int)time % 3600 / 60;
            int second = (int)time % 3600 % 60;
            // Each part is zero-padded to two digits, but hours above 99 simply print more digits.
            return (hour < 10 ? "0" + hour : hour.ToString()) + ":"
                + (minute < 10 ? "0" + minute : minute.ToString()) + ":"
                + (second < 10 ? "0" + second : second.ToString());
        }
        else
        {
            // Without hours the minutes are not padded and may exceed 59, so 3725 gives "62:05".
            int minute = (int)time / 60;
            int second = (int)time % 60;
            return minute + ":" + (second < 10 ? "0" + second : second.ToString());
        }
    }

    /// <summary>
    /// Rounds through decimal.Round, whose default midpoint rule is round-to-even, so with de = 0 a
    /// value of 2.5 gives 2, not 3.
    /// </summary>
    public static float GetFloatDecimal(float number, int de = 2)
    {
        //小数位数 默认 两位
        return (float)decimal.Round((decimal)number, de);
    }

    public static float GetNumberFromTableType(int number)
    {
        // Values below 10000 pass through unchanged; larger ones are offset by 10000 and divided
        // by 100, e.g. 10250 becomes 2.5.
        if (number < 10000)
        {
            return number;
        }

        return (number - 10000f) / 100;
    }

    public static int RandomRange(int min, int max)
    {
        // Unity's int overload excludes max, so RandomRange(1, 4) yields 1, 2 or 3.
        return UnityEngine.Random.Range(min, max);
    }

    public static int RandomOneOfSome(params int[] p)
    {
        // p needs at least one value; with an empty array the index is 0 and the lookup throws.
        return p[UnityEngine.Random.Range(0, p.Length)];
    }
    public static float RandomOneOfSome(params float[] p)
    {
        return p[UnityEngine.Random.Range(0, p.Length)];
    }

    public static float RandomRange(float min, float max)
    {
        // Unlike the int overload, the float overload can return max itself.
        return UnityEngine.Random.Range(min, max);
    }

    public static float RandomValue()
    {
        // Unity's Random.value lies in [0, 1], both ends included.
        return UnityEngine.Random.value;
    }

    /// <summary>
    /// 随机区间数不包含param参数
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    public static int RandomRangeNotValue(int min, int max, params int[] param)
    {
        // n counts draws; the cap is 100 draws per value in [min, max), so min 0 and max 3 allow
        // 301 draws before giving up.
        int n = 0;
        while (true)
        {
            // -10000 comes back once the cap is passed, whether every value is excluded or the
            // draws were merely unlucky, so callers must check for it.
            if (n > (max - min) * 100)
            {
                //区间数全包括完了
                return -10000;
            }
            n++;
            int k = UnityEngine.Random.Range(min, max);
            // Exclusion goes through Helper.Contains, which compares boxed values with Equals, so
            // the excluded values must be ints to match.
            if (!Helper.Contains(param, k))
            {
                return k;
            }
        }
    }

    #region String convert
    /// <summary>
    /// 字符串转为枚举类型
    /// default : 如果传入的enumName有什么问题，就将defaultValue 设为返回值
    /// </summary>
    public static EnumType ConvertStrToEnum<EnumType>(string enumName, EnumType defaultValue)
    {
        // Null or empty names go straight to the default without parsing.
        if (!string.IsNullOrEmpty(enumName))
        {
            try
            {
                // Enum.Parse here is case-sensitive and also accepts numeric strings; any parse
                // error is swallowed and yields defaultValue.
                return (EnumType)Enum.Parse(typeof(EnumType), enumName.Trim());
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
        return defaultValue;
    }
    #endregion


    #region 随机选取数据
    /// <summary>
    /// 随机取出lsit 中的几个数据 T[] ， 在生成的过程中不会重复。
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public static T[] RandomCountes<T>(List<T> list, int count = 2)
    {
        // Asking for more items than the list holds logs an error and returns null rather than a
        // short array; count equal to the list size returns a shuffled copy.
        if (count > list.Count)
        {
            Debug.LogError("随机个数溢出！");
            return null;
        }
        T[] result = new T[count];

        //随机index的取值源
        List<int> freeIndexes = new List<int>();
        // Indices, not items, are drawn and removed, so no position is picked twice, though equal
        // items at different positions can both appear.
        for (int i = 0; i < list.Count; i++)
        {
            freeIndexes.Add(i);
        }

        for (int x = 0; x < count; x++)
        {
            // Example: list size 4, count 2; the first pick is from 4 free indices, say index 1,
            // leaving {0, 2, 3} for the second pick.
            int pick = UnityEngine.Random.Range(0, freeIndexes.Count);
            result[x] = list[freeIndexes[pick]];
            freeIndexes.RemoveAt(pick);
        }
        return result;
    }
    #endregion

    #region 排序算法
    /// <summary>
    /// 随机整型数组的排序冒泡排序法
    /// </summary>
    public static void SortingIntRa(ref int[] intar)
    {
        // Ascending bubble sort in place; every pass walks the whole array, giving n - 1 passes of
        // n - 1 comparisons each.
        for (int i = 0; i < intar.Length - 1; i++)
        {
            for (int j = 0; j < intar.Length - 1; j++)
            {
                if (intar[j] > intar[j + 1])
                {
                    // These three lines swap neighbours without a temporary: with 5 and 3, slot j
                    // becomes 8, slot j+1 becomes 5, then slot j becomes 3.
                    intar[j] = intar[j] + intar[j + 1];
                    intar[j + 1] = intar[j] - intar[j + 1];
                    intar[j] = intar[j] - intar[j + 1];
                }

            }
        }
    }
    #endregion


    #region 数据Table 转换
    public static void ConvertConfigDictionary<T>(Map<int, IConfigData> datadic, Map<int, T> useDic)
    {
        // The target is cleared first, so a null or empty source leaves it empty.
        useDic.Clear();
        if (datadic == null || datadic.Count == 0)
        {
            return;
        }
        foreach (int key in datadic.Keys)
        {
            // Entries whose value is not a T are skipped, so one mixed config map can feed several
            // typed maps.
            if (datadic[key] is T)
            {
                useDic.Add(key, (T)datadic[key]);
            }
        }
    }


    /// <summary>
    /// Unlike the map overload, this one appends to whatever useList already holds and does not
    /// check datadic for null.
    /// </summary>
    public static void ConvertConfigDictionary<T>(Map<int, IConfigData> datadic, List<T> useList)
    {
        foreach (int key in datadic.Keys)
        {
            if (datadic[key] is T)
            {
                useList.Add((T)datadic[key]);
            }
        }
    }
    #endregion

    /// <summary>
    /// With isAbs false the result is the signed v1 minus v2 on that axis; the X and Y variants
    /// below work the same way.
    /// </summary>
    public static float GetZDistance(Vector3 v1, Vector3 v2, bool isAbs = true)
    {
        if (isAbs)
        {
            return Mathf.Abs(v1.z - v2.z);
        }
        else
        {
            return v1.z - v2.z;
        }
    }
    public static float GetXDistance(Vector3 v1, Vector3 v2, bool isAbs = true)
    {
        if (isAbs)
        {
            return Mathf.Abs(v1.x - v2.x);
        }
        else
        {
            return v1.x - v2.x;
        }
    }
    public static float GetYDistance(Vector3 v1, Vector3 v2, bool isAbs = true)
    {
        if (isAbs)
        {
            return Mathf.Abs(v1.y - v2.y);
        }
        else
        {
            return v1.y - v2.y;
        }
    }

    public static string Vector3ToString(UnityEngine.Vector3 v)
    {
        // Components are joined with underscores in the current culture's float format, e.g. (1.5,
        // 2, 3) becomes "1.5_2_3", which StringToVector3 reads back.
        return v.x + "_" + v.y + "_" + v.z;
    }

    public static Vector3 StringToVector3(string s)
    {
        // A two-part string such as "4_5" gives (4, 5, 0); fewer than two parts or a non-numeric
        // part throws.
        string[] parts = s.Split('_');
        Vector3 v3;
        v3.x = float.Parse(parts[0]);
        v3.y = float.Parse(parts[1]);
        if (parts.Length > 2)
        {
            v3.z = float.Parse(parts[2]);
        }
        else
        {
            v3.z = 0;
        }
        return v3;
    }

    #region 本地文件保存
    public static void SaveDataFile(string json, string path)
    {
        // FileMode.Create overwrites an existing file or creates a new one, so the JSON replaces
        // any old content.
        FileStream fs = new FileStream(path, FileMode.Create);
        byte[] bytes = UTF8Encoding.UTF8.GetBytes(json);
        fs.Write(bytes, 0, bytes.Length);
        if (fs != null)
        {
            fs.Close();
        }
    }

    public static bool FileExists(string path)
    {
        return File.Exists(path);
    }

    public static string ReadDataFile(string path)
    {
        string json = string.Empty;
        // A missing file is logged and gives an empty string, the same value an empty file would
        // give.
        if (!File.Exists(path))
        {
            Debug.Log("找不到目录" + path);
            return string.Empty;
        }
        FileStream fs = new FileStream(path, FileMode.Open);
        StreamReader reader = new StreamReader(fs);
        json = reader.ReadToEnd();
        if (fs != null)
        {
            fs.Close();
        }
        if (reader != null)
        {
            reader.Close();
        }
        return json;
    }
    #endregion

    /// <summary>
    /// 生成一个数的全局ID
    /// </summary>
    /// <returns>年月日时分秒毫秒</returns>
    public static string GetOneGlobalID()
    {
        // Each DateTime.Now field is read by its own call, and a random value from 1000 to 9999
        // follows them; all are handed to CombineString.
        return Utility.UtilTools.CombineString(DateTime.Now.Year.ToString(), DateTime.Now.Month, DateTime.Now.Day,
              DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond, RandomRange(1000, 10000));
    }
    /// <summary>
    ///  深度复制一个leveldata
    /// </summary>
    /// <param name="Data"></param>
    /// <returns></returns>
    public static LevelData GetLeveldata(LevelData Data)
    {
        if (Data == null)
        {
            return null;
        }
        // The copy is a new ScriptableObject, and both lists are new lists holding the same
        // elements, so changing an element shows in source and copy alike.
        LevelData leveldata = (LevelData)ScriptableObject.CreateInstance(typeof(LevelData));
        leveldata.baseDataList = new List<BaseData>(Data.baseDataList);
        leveldata.GoldNum = Data.GoldNum;
        leveldata.levelCtr = Data.levelCtr;
        leveldata.LevelType = Data.LevelType;
        leveldata.DontDisplayTip = Data.DontDisplayTip;
        leveldata.gateGravity = Data.gateGravity;
        leveldata.Row = Data.Row;
        leveldata.Line = Data.Line;
        leveldata.PlayerPos = Data.PlayerPos;
        leveldata.name = Data.name;
        leveldata.TipData = new List<BlockTipData>(Data.TipData);
        return leveldata;
    }
}
public static class Helper
{
    /// <summary>
    /// 透明度变换
    /// </summary>
    /// <param name="active">true：激活，激活需要将GameObject制为首先激活的对象，false：关闭，关闭对象需要在函数执行结束后设置为非活动的</param>
    /// <param name="during">持续时间</param>
    public static void SetActive(this GameObject go, bool active, float during,EventDelegate.Callback del=null)
    {
        // Activating turns the object on first so the fade-in is visible; deactivating leaves it
        // on and, unless del is given, installs a callback that switches it off when the fade
        // ends. A caller-supplied del replaces that switch-off, so it must deactivate the object
        // itself if needed.
        if (active)
        {
            go.SetActive(true);
        }
        else
        {
            if (del == null)
            {
                //对象执行动画结束后设置对象为非活动关闭
                del = () =>
                {
                    go.SetActive(false);
                };
            }
        }

        // Every Transform under go, go itself included, gets a TweenAlpha; GetComponentsInChildren
        // without an argument skips inactive children.
        List<TweenAlpha> Alphas = new List<TweenAlpha>();
        //将对所有子对象添加TweenAlpha组件
        foreach (Transform tran in go.GetComponentsInChildren<Transform>())
        {
            Alphas.Add(tran.gameObject.AddOrGetComponent<TweenAlpha>());
        }
        // Clearing here keeps callbacks from earlier fades from firing again when this fade
        // finishes.
        foreach (TweenAlpha tween in Alphas)
        {
            tween.onFinished.Clear();//先清除动画完成后的回调函数
        }
        if (active)
        {
            foreach (TweenAlpha tween in Alphas)
            {
                tween.from = 0;
                tween.to = 1;
            }
        }
        else
        {
            foreach (TweenAlpha tween in Alphas)
            {
                tween.from = 1;
                tween.to = 0;
            }
            
            // Only go's own tween carries the callback; all tweens share one duration, so its
            // finish marks the end of the whole fade.
            go.GetComponent<TweenAlpha>().AddOnFinished(new EventDelegate(del));
        }
        foreach (TweenAlpha tween in Alphas)//执行动画
        {
            tween.duration = during;
            // ResetToBeginning restarts from the from value, so a fade interrupted midway starts
            // over at full or zero alpha.
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }

    /// <summary>
    /// 获得对应名字的GO ,如果有相同名字的，获取最后一个
    /// </summary>
    public static GameObject GetGameObjectByName(this Transform tran,string name,bool isIncludeUnActive= true)
    {
        // Searches the whole hierarchy from tran.root, not just below tran; the last name match in
        // traversal order wins, and null comes back when none matches.
        GameObject lst = null;
        foreach (Transform t in tran.root.GetComponentsInChildren<Transform>(isIncludeUnActive))
        {
            if (t.name == name)
            {
                lst = t.gameObject;
            }
        }
        return lst;
    }

    /// <summary>
    /// 获得对应名字的GO子对象 ,如果有相同名字的，获取最后一个
    /// </summary>
    public static Transform GetGameObjectInChildrenByName(this Transform tran, string name, bool isIncludeUnActive = true)
    {
        Transform lst = null;
        // tran itself is part of the search; a miss is logged and returns null.
        foreach (Transform t in tran.GetComponentsInChildren<Transform>(isIncludeUnActive))
        {
            if (t.name == name)
            {
                lst = t;
            }
        }
        if (lst == null)
            Debug.Log("在" + tran.name + "的子集内找不到GameObject：" + name);
        return lst;
    }
    /// <summary>
    /// 获得对应名字的GO父对象 ,如果有相同名字的，获取最后一个
    /// </summary>
    public static Transform GetGameObjectInParentByName(this GameObject go, string name, bool isIncludeUnActive = true)
    {
        Transform lst = null;
        // Walks go and its ancestors; a miss is logged and returns null.
        foreach (Transform t in go.transform.GetComponentsInParent<Transform>(isIncludeUnActive))
        {
            if (t.name == name)
            {
                lst = t;
            }
        }
        if (lst == null)
            Debug.Log("在" + go.name + "的父级内找不到GameObject：" + name);
        return lst;
    }

    
    /// <summary>
    /// 对GO添加对应组件，如果已存在，获取它的实例
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static T AddOrGetComponent<T>(this GameObject obj) where T : Component
    {
        // An existing T is returned as is, so a second call never adds a duplicate component.
        T component = obj.GetComponent<T>();
        if (component != null)
        {
            return component;
        }
        else
        {
            component = obj.AddComponent<T>();
        }
        return component;
    }

    /// <summary>
    /// 是否包含了对应数值
    /// </summary>
    public static bool Contains(this Array ar, object o)
    {
        // Elements are boxed and compared with Equals, so an int array never matches a long
        // argument even when the values agree.
        for (int i = 0; i < ar.Length; i++)
        {
            if (ar.GetValue(i).Equals(o))
            {
                return true;
            }
        }
        return false;
    }

    public static int IndexOf(this Array ar, object o)
    {
        // Contains runs first, so a hit scans the array twice; the result is the first matching
        // index.
        if (!Contains(ar, o))
        {
            return -1;
        }

        for (int i = 0; i < ar.Length; i++)
        {
            if (ar.GetValue(i).Equals(o))
            {
                return i;
            }
        }
        return -1;
    }


    public static void SetLayer(this Transform tran, int layer, bool isIncludeChilren)
    {
        if (isIncludeChilren)
        {
            // With children included, tran and all its descendants are changed.
            tran.gameObject.layer = layer;
            for (int i = 0; i < tran.childCount; i++)
            {
                Transform child = tran.GetChild(i);
                child.gameObject.layer = layer;
                child.SetLayer(layer, true);
            }
        }
        else
        {
            // Without the flag only tran changes, and its children keep their layers.
            tran.gameObject.layer = layer;
        }

    }
}
