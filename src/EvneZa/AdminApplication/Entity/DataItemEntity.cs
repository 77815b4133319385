/*
 * Maps a Base_DataItem row: a data dictionary category with a parent link, IsTree and IsNav ints,
 * sort order, delete and enabled marks and audit fields.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace EvneZa.AdminApplication.Entity
{
    /// <summary>
    /// 数据字典分类
    /// </summary>
    [Table("Base_DataItem")]
    public class DataItemEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public string ItemId { get; set; }
        /// <summary>
        /// Points at another DataItemEntity, which lets categories nest.
        /// </summary>
        public string ParentId { get; set; }
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public int IsTree { get; set; }
        public int IsNav { get; set; }
        public int SortCode { get; set; }
        public int DeleteMark { get; set; }
        public int EnabledMark { get; set; }
        public string Description { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
    }
}
