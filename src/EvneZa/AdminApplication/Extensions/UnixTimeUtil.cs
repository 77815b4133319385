/*
 * Converts between DateTime and Unix timestamps held as decimal strings, in seconds when lv is 1
 * and milliseconds for any other lv.
 */
namespace EvneZa.AdminApplication.Extensions
{
    public static class UnixTimeUtil
    {
        /// <summary>
        /// 时间戳转换成日期
        /// </summary>
        /// <param name="unix">时间戳</param>
        /// <param name="lv">1=秒 2=毫秒(默认秒级)</param>
        /// <returns></returns>
        public static DateTime UnixToDt(string unix, int lv = 1)
        {
            DateTimeOffset offset;
            if (lv == 1)
            {
                //秒
                offset = DateTimeOffset.FromUnixTimeSeconds(long.Parse(unix));
            }
            else
            {
                //毫秒
                offset = DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(unix));
            }
            // The result is shifted into the machine's local time zone; long.Parse throws on
            // non-numeric text.
            return offset.LocalDateTime;
        }

        /// <summary>
        /// 日期转换成时间戳
        /// </summary>
        /// <param name="time"></param>
        /// <param name="lv">1=秒 2=毫秒(默认秒级)</param>
        /// <returns></returns>
        public static string DtToUnix(this DateTime time, int lv = 1)
        {
            // The implicit conversion treats Utc values as UTC and Local or Unspecified values as
            // local time, so Kind changes the result.
            DateTimeOffset offset = time;
            long unix;
            if (lv == 1)
            {
                //秒
                unix = offset.ToUnixTimeSeconds();
            }
            else
            {
                //毫秒
                unix = offset.ToUnixTimeMilliseconds();
            }
            return unix.ToString();
        }
    }
}
