/*
 * Maps a Base_Module row, one menu module: parent link, code, name, icon, URL and target, the int
 * columns IsMenu, AllowExpand, IsPublic, AllowEdit and AllowDelete, sort order, delete and enabled
 * marks and audit fields.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace EvneZa.AdminApplication.Entity
{
    /// <summary>
    /// 模块（菜单）
    /// </summary>
    [Table("Base_Module")]
    public class ModuleEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public string ModuleId { get; set; }
        /// <summary>
        /// Points at another module, so modules form a tree.
        /// </summary>
        public string ParentId { get; set; }
        public string EnCode { get; set; }
        public string FullName { get; set; }
        public string Icon { get; set; }
        public string UrlAddress { get; set; }
        public string Target { get; set; }
        public int IsMenu { get; set; }
        public int AllowExpand { get; set; }
        public int IsPublic { get; set; }
        public int AllowEdit { get; set; }
        public int AllowDelete { get; set; }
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
