/*
 * Maps a Base_Role row: a role under an organization, with code, name, sort order, marks and audit
 * fields.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace EvneZa.AdminApplication.Entity
{
    /// <summary>
    /// 角色，OrganizeName 存所属机构的名称
    /// </summary>
    [Table("Base_Role")]
    public class RoleEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public string RoleId { get; set; }
        public string OrganizeId { get; set; }
        /// <summary>
        /// A stored copy of the organization's name. RoleService filters on it directly and never
        /// joins to Base_Organize.
        /// </summary>
        public string OrganizeName { get; set; }
        public string EnCode { get; set; }
        /// <summary>
        /// GetCurrent shows this value as the current user's RoleName.
        /// </summary>
        public string FullName { get; set; }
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
