namespace Jalrano.Models
{
    /// <summary>
    /// 分页请求：页码从 1 开始，ConditionJson 为查询条件
    /// </summary>
    public class Pagination
    {
        public int Page { get; set; } = 1;

        public int Rows { get; set; } = 10;

        public string ConditionJson { get; set; }
    }
}
