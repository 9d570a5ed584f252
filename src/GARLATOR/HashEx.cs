/*
 * Reads a Hashtable value as a string, giving an empty string for a missing key and shortening
 * values longer than iMaxSz.
 */
using System.Collections;

namespace GARLATOR
{
    class HashEx
    {
        public HashEx()
        {
        }

        public static string GetStr(string strKey, Hashtable hash, int iMaxSz = 0)
        {
            if (hash.ContainsKey(strKey))
            {
                string s = hash[strKey].ToString();
                // Zero or less means no limit.
                if (iMaxSz > 0 && s.Length > iMaxSz)
                {
                    s = s.Substring(0, iMaxSz - 1);
                }
                return s;
            }
            return "";
        }
    }
}
