/*
 * Offers Stopwatch timing helpers plus two generators: a time-stamped number and a random code
 * drawn from a character set chosen by grade.
 */
using System.Diagnostics;
using System.Security.Cryptography;

namespace EvneZa.AdminApplication.Extensions
{
    public class RandomCode
    {
        /// <summary>
        /// 计算执行时间开始
        /// </summary>
        /// <returns></returns> 
        public static Stopwatch TimerStart()
        {
            Stopwatch watch = new Stopwatch();
            watch.Reset();
            watch.Start();
            return watch;
        }

        /// <summary>
        /// 计算执行时间结束
        /// </summary>
        /// <param name="watch"></param>
        /// <returns></returns>
        public static string TimerEnd(Stopwatch watch)
        {
            // Stopping fixes the elapsed value, returned as whole milliseconds in a string.
            watch.Stop();//码表停止计时
            //ms
            return watch.ElapsedMilliseconds.ToString();
        }

        /// <summary>
        /// 创建编号
        /// </summary>
        /// <returns></returns>
        public static string CreateNo()
        {
            //生成一个随机数：
            string random = new Random().Next(1000, 10000).ToString();
            // Gives 18 digits: 14 from local time to the second plus a value from 1000 to 9999, so
            // calls within one second differ only in that part.
            return DateTime.Now.ToString("yyyyMMddHHmmss") + random;
        }

        /// <summary>
        /// 生成随机码
        /// </summary>
        /// <param name="len">长度</param>
        /// <param name="IGrade">等级 (1,2,3,4)</param>
        /// <returns></returns>
        public static string CreateCode(int len = 10, int IGrade = 1)
        {
            string strCode1 = "0123456789";
            string strCode2 = "abcdefghijklmnopqrstuvwxyz";
            string strCode3 = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            string strCode4 = "@%#!*";
            string strcode = "";
            // Grade 2 draws from 36 characters, 3 from 62, 4 from 67; any other grade, including
            // the default 1, uses the 10 digits only.
            if (IGrade == 2) { strcode = SplicingCode(strCode1 + strCode2, len); }
            else if (IGrade == 3) { strcode = SplicingCode(strCode1 + strCode2 + strCode3, len); }
            else if (IGrade == 4) { strcode = SplicingCode(strCode1 + strCode2 + strCode3 + strCode4, len); }
            else { strcode = SplicingCode(strCode1, len); }
            return strcode;
        }

        private static string SplicingCode(string seed, int len)
        {
            string strcode = "";
            // Each character is picked independently and uniformly by a cryptographic generator,
            // so repeats can occur; a len of zero or below gives an empty string.
            for (int i = 0; i < len; i++)
            {
                int index = RandomNumberGenerator.GetInt32(seed.Length);
                strcode += seed[index].ToString();
            }
            return strcode;
        }
    }
}
