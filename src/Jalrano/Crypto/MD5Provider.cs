/*
 * Hashes UTF-8 text with MD5 and returns hex.
 */
using System.Security.Cryptography;
using System.Text;

namespace Jalrano.Crypto
{
    public class MD5Provider
    {
        /// <summary>
        /// UTF-8 文本的 MD5，十六进制
        /// </summary>
        public static string GetMd5(string text, bool lower)
        {
            // ToHexString yields 32 uppercase hex digits, and the lower flag converts them to
            // lowercase.
            string hex = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text)));
            return lower ? hex.ToLowerInvariant() : hex;
        }
    }
}
