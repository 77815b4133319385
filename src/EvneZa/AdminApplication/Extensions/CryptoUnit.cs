/*
 * Derives a 16-byte key from a password and uses it with an AES provider to turn UTF-8 text into
 * uppercase hex and back, so Decrypt recovers text only with the password given to Encrypt.
 * GetSign flattens a dictionary to key=value pairs, appends secret and timestamp, URL-escapes the
 * string and MD5-hashes it.
 */
using Jalrano.Crypto;
using System.Security.Cryptography;
using System.Text;

namespace EvneZa.AdminApplication.Extensions
{
    public static class CryptoUnit
    {
     
        public static byte[] GetKey(string password)
        {
            SHAProvider sha = SHAProvider.Instance;
            // The password is hashed twice and Take(16) keeps the first 16 bytes of the second
            // hash, so the same password always yields the same key.
            return sha.Sha1Bytes(sha.Sha1Bytes(password)).Take(16).ToArray();
        }

        public static string Encrypt(string context, string password)
        {
            byte[] contextData = Encoding.UTF8.GetBytes(context);
            byte[] key = GetKey(password);
            byte[] data = AESProvider.Instance.EncryptBytes(contextData, key, null);
            return Convert.ToHexString(data);
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="context"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static string Decrypt(string context, string password)
        {
            // FromHexString accepts either letter case but throws FormatException on odd length or
            // non-hex characters.
            byte[] contextData = Convert.FromHexString(context);
            byte[] key = GetKey(password);
            byte[] data = AESProvider.Instance.DecryptBytes(contextData, key, null);
            return Encoding.UTF8.GetString(data);
        }


        /// <summary>
        /// 签名
        /// </summary>
        /// <param name="data"></param>
        /// <param name="appSecret"></param>
        /// <param name="ts"></param>
        /// <returns></returns>
        public static string GetSign(this Dictionary<string, object> data, string appSecret, string ts)
        {
            //1.拼接参数
            string sign = "";
            // Pairs follow the dictionary's enumeration order, so the same entries added in
            // another order give a different sign; e.g. {a=1, b=x} with secret S and ts T becomes
            // "a=1,b=x,secret=Sts=T" before escaping.
            var tsStr = GetMapString(data);
            tsStr += "secret="+ appSecret+ "ts=" +ts + "";

            var hashedText = string.Empty;
            try
            {
                //1.1 url编码
                hashedText = Uri.EscapeDataString(tsStr);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            // If hashing throws, the message goes to the console and the initial empty sign is
            // returned.
            try
            {
                //2.md5签名
                sign = MD5Provider.GetMd5(hashedText, true);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return sign;
        }

        /// <summary>
        /// 组成String --> key=value,
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private static string GetMapString(Dictionary<string, object> node)
        {
            StringBuilder sb = new StringBuilder();
            //1.1 组装集合
            foreach (KeyValuePair<string, object> item in node)
            {
                string key = item.Key;//键
                object obj = item.Value;//值
                // Append(object) writes the value's ToString text, and every pair, including the
                // last, ends with a comma.
                sb.Append(key).Append('=').Append(obj).Append(',');
            }
            return sb.ToString();
        }
    }

}
