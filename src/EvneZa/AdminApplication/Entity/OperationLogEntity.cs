using System.ComponentModel.DataAnnotations.Schema;

namespace EvneZa.AdminApplication.Entity
{
    [Table("OperationLog")]
    public class OperationLogEntity
    {
        /// <summary>
        /// Id is a string key with no DatabaseGenerated attribute, so the caller must assign it
        /// before insert.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        public string Id { get; set; }

        /// <summary>
        /// OperationDate below is non-nullable, so a row with no date set is stored with
        /// DateTime.MinValue.
        /// </summary>
        public int? Enabled { get; set; }
        /// <summary>
        /// 操作人
        /// </summary>
        public string? OperationName { get; set; }
        /// <summary>
        /// 操作人Id
        /// </summary>
        public string? OperationId { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperationDate { get; set; }

        /// <summary>
        /// 模块
        /// </summary>
        public string? Modular { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string? Content { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        public string? Data { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string? Type { get; set; }

    }
}
