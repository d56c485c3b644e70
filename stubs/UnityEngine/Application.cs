// Stand-in for the Unity engine: Application (data folder, system language, reachability),
// SystemInfo, and the SystemLanguage / NetworkReachability enums.
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    // The languages the game tells apart; any other is Unknown.
    public enum SystemLanguage
    {
        Chinese, English, French, German, Japanese, Korean, Portuguese, Russian, Spanish,
        ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        static string persistentPath;

        /// <summary>
        /// The save folder (no trailing slash), created on first use. Host/tests may set it; else the
        /// env var UNITY_PERSISTENT_DATA_PATH, else a folder under the system temp dir.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    persistentPath = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "UnityPersistentData") : env;
                }
                Directory.CreateDirectory(persistentPath);
                return persistentPath;
            }
            set { persistentPath = value; }
        }

        /// <summary>Settable by host/tests; NotReachable makes the game go offline.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>The machine's UI culture as a SystemLanguage (invariant: English).</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                string lang = c.TwoLetterISOLanguageName;
                if (lang == "zh")
                {
                    string n = c.Name;
                    bool traditional = n.Contains("Hant") || n.EndsWith("TW") || n.EndsWith("HK") || n.EndsWith("MO");
                    return traditional ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }
                switch (lang)
                {
                    case "en": case "iv": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "pt": return SystemLanguage.Portuguese;
                    case "ru": return SystemLanguage.Russian;
                    case "es": return SystemLanguage.Spanish;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
    }

    public static class SystemInfo
    {
        static string deviceId;

        /// <summary>Stable per machine and user: SHA-1 hex of the machine and user names.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (deviceId == null)
                {
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    deviceId = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return deviceId;
            }
        }
    }
}
