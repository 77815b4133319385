namespace Jalrano.Models
{
    /// <summary>
    /// 分页结果：Count 为全部匹配行数，Data 为当前页
    /// </summary>
    public class QueryResult
    {
        public int Code { get; set; }

        public int Count { get; set; }

        public object Data { get; set; }
    }
}
