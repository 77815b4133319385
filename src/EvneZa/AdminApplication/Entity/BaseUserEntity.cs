/*
 * Maps a Base_User row with login, profile, organization, role, lock and visit data plus audit
 * fields. Login matches Account, requires EnabledMark to be 1 and compares Password with the
 * supplied password encrypted using Secretkey. OrganizeName and RoleName are not mapped, so they
 * are never read from or written to the table.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace EvneZa.AdminApplication.Entity
{
    /// <summary>
    /// 用户
    /// </summary>
    [Table("Base_User")]
    public class BaseUserEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public string UserId { get; set; }
        public string EnCode { get; set; }
        /// <summary>
        /// The login name that AccountService.Login matches exactly.
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// Holds the encrypted form, produced with this user's Secretkey, never the plain password.
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// Set once when UserApplication creates the user and kept on later edits. Changing it
        /// would make the stored Password fail every check.
        /// </summary>
        public string Secretkey { get; set; }
        public string RealName { get; set; }
        public string NickName { get; set; }
        public string HeadIcon { get; set; }
        public string QuickQuery { get; set; }
        public string SimpleSpelling { get; set; }
        public int Gender { get; set; }
        public DateTime? Birthday { get; set; }
        public string Mobile { get; set; }
        public string Telephone { get; set; }
        public string Email { get; set; }
        public string OICQ { get; set; }
        public string WeChat { get; set; }
        public string MSN { get; set; }
        public string ManagerId { get; set; }
        public string Manager { get; set; }
        /// <summary>
        /// GetCurrent uses this id to look up the organization's FullName.
        /// </summary>
        public string OrganizeId { get; set; }
        public string DepartmentId { get; set; }
        /// <summary>
        /// GetCurrent uses this id to look up the role's FullName.
        /// </summary>
        public string RoleId { get; set; }
        public string DutyId { get; set; }
        public string DutyName { get; set; }
        public string PostId { get; set; }
        public string PostName { get; set; }
        public string WorkGroupId { get; set; }
        public int SecurityLevel { get; set; }
        public int UserOnLine { get; set; }
        public string OpenId { get; set; }
        public string Question { get; set; }
        public string AnswerQuestion { get; set; }
        public int CheckOnLine { get; set; }
        public DateTime? AllowStartTime { get; set; }
        public DateTime? AllowEndTime { get; set; }
        public DateTime? LockStartDate { get; set; }
        public DateTime? LockEndDate { get; set; }
        public DateTime? FirstVisit { get; set; }
        public DateTime? PreviousVisit { get; set; }
        public DateTime? LastVisit { get; set; }
        public int LogOnCount { get; set; }
        public int SortCode { get; set; }
        public int DeleteMark { get; set; }
        /// <summary>
        /// Login is refused unless this is 1.
        /// </summary>
        public int EnabledMark { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// 是否系统用户，1 为系统用户
        /// </summary>
        public int? ISystem { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUserId { get; set; }
        public string ModifyUserName { get; set; }
        /// <summary>
        /// Not mapped to a column. It only carries a display value alongside the entity.
        /// </summary>
        [NotMapped]
        public string OrganizeName { get; set; }
        [NotMapped]
        public string RoleName { get; set; }
    }
}
