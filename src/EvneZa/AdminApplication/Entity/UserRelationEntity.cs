/*
 * Maps a Base_UserRelation row, which pairs a UserId with an ObjectId.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace EvneZa.AdminApplication.Entity
{
    /// <summary>
    /// 用户与对象（角色等）的关系
    /// </summary>
    [Table("Base_UserRelation")]
    public class UserRelationEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public string UserRelationId { get; set; }
        public string UserId { get; set; }
        public string ObjectId { get; set; }
    }
}
