/*
 * Carries the input fields of one authorization record, with StringLength(250) on each string
 * field for validation. ToEntity copies every field into a new AuthorizeEntity.
 */
using EvneZa.AdminApplication.Entity;
using System.ComponentModel.DataAnnotations;

namespace EvneZa.AdminApplication.Authorize.Model
{
    public class AuthorizeModel
    {
        /// <summary>
        /// AuthorizeId
        /// </summary>
        [StringLength(250)]
        public string AuthorizeId { get; set; }
        /// <summary>
        /// 对象分类
        /// </summary>
        public int Category { get; set; }
        /// <summary>
        /// 对象主键
        /// </summary>
        [StringLength(250)]
        public string ObjectId { get; set; }
        /// <summary>
        /// 项目类型
        /// </summary>
        public int ItemType { get; set; }
        /// <summary>
        /// 项目主键
        /// </summary>
        [StringLength(250)]
        public string ItemId { get; set; }
        /// <summary>
        /// 排序码
        /// </summary>
        public int SortCode { get; set; }
        /// <summary>
        /// 创建人Id
        /// </summary>
        [StringLength(250)]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建人姓名
        /// </summary>
        [StringLength(250)]
        public string CreateUserName { get; set; }

        /// <summary>
        /// Performs no length checks and sets no CreateDate. For new rows saved through the batch
        /// SaveForm, CreateDate is stamped there.
        /// </summary>
        public AuthorizeEntity ToEntity()
        {
           return new AuthorizeEntity
            {
                AuthorizeId = this.AuthorizeId,
                Category = this.Category,
                ObjectId = this.ObjectId,
                ItemType = this.ItemType,
                ItemId = this.ItemId,
                SortCode = this.SortCode,
                CreateUserId = this.CreateUserId,
                CreateUserName = this.CreateUserName,
            };
        }
    }
}
