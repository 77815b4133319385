/*
 * Maps a Base_Authorize row linking ObjectId under a Category to ItemId under an ItemType, with a
 * sort order and creation audit fields.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace EvneZa.AdminApplication.Entity
{
    /// <summary>
    /// 授权：Category 为对象分类，ItemType 为授权项类型（1 菜单，2 按钮，5 机构）
    /// </summary>
    [Table("Base_Authorize")]
    public class AuthorizeEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public string AuthorizeId { get; set; }
        public int Category { get; set; }
        public string ObjectId { get; set; }
        public int ItemType { get; set; }
        public string ItemId { get; set; }
        public int SortCode { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
    }
}
