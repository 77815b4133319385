/*
 * Maps a Base_ModuleButton row: a button belonging to a module, with its own parent link, icon,
 * code, name, action address and sort order.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace EvneZa.AdminApplication.Entity
{
    /// <summary>
    /// 模块按钮
    /// </summary>
    [Table("Base_ModuleButton")]
    public class ModuleButtonEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public string ModuleButtonId { get; set; }
        /// <summary>
        /// Refers to ModuleEntity.ModuleId, the module the button is on.
        /// </summary>
        public string ModuleId { get; set; }
        public string ParentId { get; set; }
        public string Icon { get; set; }
        public string EnCode { get; set; }
        public string FullName { get; set; }
        public string ActionAddress { get; set; }
        public int SortCode { get; set; }
    }
}
