/*
 * Carries the editable fields of a system parameter row and turns them into an entity for the
 * service to save, with a 250-character limit on each text field.
 */
using EvneZa.AdminApplication.Entity;
using System.ComponentModel.DataAnnotations;

namespace EvneZa.AdminApplication.BConfig.Model
{
    public class BConfigModel
    {
        /// <summary>
        /// 参数id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 参数名
        /// </summary>
        [StringLength(250)]
        public string BName { get; set; }

        /// <summary>
        /// 参数值
        /// </summary>
        [StringLength(250)]
        public string BValues { get; set; }

        /// <summary>
        /// 参数备注
        /// </summary>
        [StringLength(250)]
        public string BMark { get; set; }

        /// <summary>
        /// 参数分组
        /// </summary>
        [StringLength(250)]
        public string BGroup { get; set; }

        /// <summary>
        /// 创建者
        /// </summary>
        [StringLength(250)]
        public string CreateUser { get; set; }

        /// <summary>
        /// 修改者
        /// </summary>
        [StringLength(250)]
        public string ModifyUser { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        [StringLength(250)]
        public string Enabled { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public float? Sort { get; set; }


        /// <summary>
        /// Builds a new entity from the model's fields; CreateDate and ModifyDate are not set here,
        /// since the service's save stamps one of them, and an Id of 0 makes that save insert
        /// rather than update. The length limits apply only where the model is validated, not in
        /// this copy.
        /// </summary>
        public BConfigEntity ToEntity()
        {
            return new BConfigEntity()
            {
                Id = this.Id,
                BName = this.BName,
                BValues = this.BValues,
                BMark = this.BMark,
                BGroup = this.BGroup,
                CreateUser = this.CreateUser,
                ModifyUser = this.ModifyUser,
                Enabled = this.Enabled,
                Sort = this.Sort,
            };
        }
    }
}
