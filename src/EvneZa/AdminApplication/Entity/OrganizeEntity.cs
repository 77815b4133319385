/*
 * Maps a Base_Organize row with identity, contact, manager, region, address, founding and
 * business-scope data, a parent link for the hierarchy, Layer, sort order, delete and enabled
 * marks and audit fields. OrganizeService reads and saves these rows.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace EvneZa.AdminApplication.Entity
{
    /// <summary>
    /// 组织机构
    /// </summary>
    [Table("Base_Organize")]
    public class OrganizeEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public string OrganizeId { get; set; }
        public int Category { get; set; }
        /// <summary>
        /// Points at another organization, so organizations form a tree.
        /// </summary>
        public string ParentId { get; set; }
        public string EnCode { get; set; }
        public string ShortName { get; set; }
        /// <summary>
        /// AccountService.GetCurrent shows this value as the current user's OrganizeName.
        /// </summary>
        public string FullName { get; set; }
        public string Nature { get; set; }
        public string OuterPhone { get; set; }
        public string InnerPhone { get; set; }
        public string Fax { get; set; }
        public string Postalcode { get; set; }
        public string Email { get; set; }
        public string ManagerId { get; set; }
        public string Manager { get; set; }
        public string ProvinceId { get; set; }
        public string CityId { get; set; }
        public string CountyId { get; set; }
        public string Address { get; set; }
        public string WebAddress { get; set; }
        public DateTime? FoundedTime { get; set; }
        public string BusinessScope { get; set; }
        public int Layer { get; set; }
        /// <summary>
        /// OrganizeService.GetAll returns rows in ascending order of this value.
        /// </summary>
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
