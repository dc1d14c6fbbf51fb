/*
 * Turns a string into the lowercase hexadecimal MD5 digest of its ASCII bytes, the form that
 * Password stores.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace FileZillaConfig.Helpers
{
    static class MD5Hash
    {
        #region methods
        public static String CalculateMD5Hash(String input)
        {
            if (input != null)
            {
                MD5 md5 = MD5.Create();
                // Characters outside ASCII become '?' before hashing.
                byte[] inputBytes = Encoding.ASCII.GetBytes(input);
                byte[] hash = md5.ComputeHash(inputBytes);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    // "x2" gives two lowercase hex digits per byte, so the 16-byte digest becomes
                    // 32 characters.
                    sb.Append(hash[i].ToString("x2"));
                }
                return sb.ToString();
            }
            else
            {
                // Null gives an empty string instead of a digest.
                return "";
            }
        }
        #endregion
    }
}
