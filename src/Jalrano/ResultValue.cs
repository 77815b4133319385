namespace Jalrano
{
    /// <summary>
    /// 接口返回值
    /// </summary>
    public class ResultValue
    {
        /// <summary>
        /// 新的返回值，状态为 OK
        /// </summary>
        public static ResultValue Current => new ResultValue();

        public CodeStatus Code { get; set; } = CodeStatus.OK;

        public string Msg { get; set; }

        public object Data { get; set; }
    }

    /// <summary>
    /// 返回状态
    /// </summary>
    public enum CodeStatus
    {
        OK = 200,
        Error = 500,
        success = OK,
        fail = Error,
    }
}
