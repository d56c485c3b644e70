using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Utility
{
    public static class UtilTools
    {
        // Key of the protocol's symmetric routine (the game server stand-in uses the same pair).
        static readonly byte[] protoKey = Encoding.UTF8.GetBytes("cube-walk.proto.key");

        public static string CombineString(params object[] parts)
        {
            return string.Concat(parts);
        }

        /// <summary>
        /// MD5 of the UTF-8 text as 32 lowercase hex digits.
        /// </summary>
        public static string GetMD5(string text)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
            StringBuilder sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        public static string GetGUID()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// XORs each byte with the key and its position; returns a new array, the input is untouched.
        /// </summary>
        public static byte[] KeyEncryption(byte[] data)
        {
            byte[] result = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                result[i] = (byte)(data[i] ^ protoKey[i % protoKey.Length] ^ (i * 31 & 0xFF));
            }
            return result;
        }

        /// <summary>
        /// Undoes KeyEncryption (the XOR is its own inverse); returns a new array.
        /// </summary>
        public static byte[] KeyDecryption(byte[] data)
        {
            return KeyEncryption(data);
        }

        /// <summary>
        /// Seconds as "hh:mm:ss".
        /// </summary>
        public static string TimeLabel(this int seconds)
        {
            return GlobalHelper.GetTimeLabel(seconds);
        }

        /// <summary>
        /// x and y rounded to the grid, z dropped.
        /// </summary>
        public static Vector2 IntV3To2(this Vector3 v)
        {
            return ((Vector2)v).IntV2();
        }

        public static Vector2 IntV2(this Vector2 v)
        {
            return new Vector2(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y));
        }

        /// <summary>
        /// Equal within 0.01 on each axis.
        /// </summary>
        public static bool Equally(this Vector2 a, Vector2 b)
        {
            return Mathf.Abs(a.x - b.x) < 0.01f && Mathf.Abs(a.y - b.y) < 0.01f;
        }
    }
}
