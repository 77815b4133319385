/*
 * Maps a Base_DataItemDetail row: one entry of a data dictionary with code, name and value, a
 * parent link, a default flag, sort order and audit fields.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace EvneZa.AdminApplication.Entity
{
    /// <summary>
    /// 数据字典明细，ItemId 为所属分类
    /// </summary>
    [Table("Base_DataItemDetail")]
    public class DataItemDetailEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public string ItemDetailId { get; set; }
        /// <summary>
        /// Refers to DataItemEntity.ItemId, the category that owns this entry.
        /// </summary>
        public string ItemId { get; set; }
        public string ParentId { get; set; }
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public string ItemValue { get; set; }
        public string QuickQuery { get; set; }
        public string SimpleSpelling { get; set; }
        public int IsDefault { get; set; }
        public int SortCode { get; set; }
        /// <summary>
        /// DeleteMark and EnabledMark are nullable here, unlike the non-null ints on
        /// DataItemEntity, so readers must handle null.
        /// </summary>
        public int? DeleteMark { get; set; }
        public int? EnabledMark { get; set; }
        public string Description { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
    }
}
