/*
 * Holds the fields of one organization record as settable properties and converts them into an
 * OrganizeEntity through ToEntity. Most text properties carry StringLength(250), which does not
 * limit anything on assignment. The cap is checked only when a DataAnnotations validator, such as
 * Validator.TryValidateObject, inspects an instance, so callers who want the limit enforced must
 * validate before calling ToEntity. Category, Layer, SortCode, DeleteMark and EnabledMark are
 * plain ints and default to 0 when left unset. FoundedTime defaults to null. These defaults are
 * carried into the entity unchanged. ParentId is a string just like OrganizeId, and nothing here
 * checks that it names another existing record.
 */
using EvneZa.AdminApplication.Entity;
using System;
using System.ComponentModel.DataAnnotations;

namespace EvneZa.AdminApplication.Organize.Model
{
    /// <summary>
    /// 组织机构表
    /// </summary>
    public class OrganizeModel
    {
        #region Property
        /// <summary>
        /// 机构编码
        /// </summary>	
        [StringLength(250)]
        public string OrganizeId { get; set; }

        /// <summary>
        /// 机构类型
        /// </summary>	
        public int Category { get; set; }

        /// <summary>
        /// 上级ID
        /// </summary>	
        [StringLength(250)]
        public string ParentId { get; set; }

        /// <summary>
        /// 机构代码
        /// </summary>	
        [StringLength(250)]
        public string EnCode { get; set; }

        /// <summary>
        /// 机构简称
        /// </summary>	
        [StringLength(250)]
        public string ShortName { get; set; }

        /// <summary>
        /// 机构名称
        /// </summary>	
        [StringLength(250)]
        public string FullName { get; set; }

        /// <summary>
        /// 企业性质
        /// </summary>	
        [StringLength(250)]
        public string Nature { get; set; }

        /// <summary>
        /// 外线电话
        /// </summary>	
        [StringLength(250)]
        public string OuterPhone { get; set; }

        /// <summary>
        /// 内线电话
        /// </summary>	
        [StringLength(250)]
        public string InnerPhone { get; set; }

        /// <summary>
        /// 传真
        /// </summary>	
        [StringLength(250)]
        public string Fax { get; set; }

        /// <summary>
        /// 邮编
        /// </summary>	
        [StringLength(250)]
        public string Postalcode { get; set; }

        /// <summary>
        /// 电子邮箱
        /// </summary>	
        [StringLength(250)]
        public string Email { get; set; }

        /// <summary>
        /// 负责人Id
        /// </summary>	
        [StringLength(250)]
        public string ManagerId { get; set; }

        /// <summary>
        /// 负责人
        /// </summary>	
        [StringLength(250)]
        public string Manager { get; set; }

        /// <summary>
        /// 省
        /// </summary>	
        [StringLength(250)]
        public string ProvinceId { get; set; }

        /// <summary>
        /// 市
        /// </summary>	
        [StringLength(250)]
        public string CityId { get; set; }

        /// <summary>
        /// 区
        /// </summary>	
        [StringLength(250)]
        public string CountyId { get; set; }

        /// <summary>
        /// 详细地址
        /// </summary>	
        [StringLength(250)]
        public string Address { get; set; }

        /// <summary>
        /// 网站
        /// </summary>	
        [StringLength(250)]
        public string WebAddress { get; set; }

        /// <summary>
        /// 成立日期
        /// </summary>	
        public Nullable<DateTime> FoundedTime { get; set; }

        /// <summary>
        /// 经营范围
        /// </summary>	
        [StringLength(250)]
        public string BusinessScope { get; set; }

        /// <summary>
        /// 层级
        /// </summary>	
        public int Layer { get; set; }

        /// <summary>
        /// 排序
        /// </summary>	
        public int SortCode { get; set; }

        /// <summary>
        /// 删除标记
        /// </summary>	
        public int DeleteMark { get; set; }

        /// <summary>
        /// 有效标志
        /// </summary>	
        public int EnabledMark { get; set; }

        /// <summary>
        /// 备注
        /// </summary>	
        [StringLength(250)]
        public string Description { get; set; }

        /// <summary>
        /// 创建者Id
        /// </summary>	
        [StringLength(250)]
        public string CreateUserId { get; set; }

        /// <summary>
        /// 创建者
        /// </summary>	
        [StringLength(250)]
        public string CreateUserName { get; set; }

        /// <summary>
        /// 修改人Id
        /// </summary>	
        [StringLength(250)]
        public string ModifyUserId { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>	
        [StringLength(250)]
        public string ModifyUserName { get; set; }
        #endregion
        /// <summary>
        /// 模型转换为实体
        /// </summary>
        /// <returns></returns>
        public OrganizeEntity ToEntity()
        {
            // Builds a new entity on every call by assigning each property of this model to the
            // entity property of the same name, one to one. No trimming, defaulting or validation
            // happens in between. A null string or a null FoundedTime stays null, and a string
            // longer than 250 characters passes through, because StringLength is not checked here.
            // For example, a model whose FullName has 300 characters and whose Layer was never set
            // yields an entity with that same 300-character FullName and a Layer of 0. A property
            // added to the model must also be added here, or it will be left unset on the returned
            // entity.
            return new OrganizeEntity
            {
                OrganizeId = OrganizeId,
                Category = Category,
                ParentId = ParentId,
                EnCode = EnCode,
                ShortName = ShortName,
                FullName = FullName,
                Nature = Nature,
                OuterPhone = OuterPhone,
                InnerPhone = InnerPhone,
                Fax = Fax,
                Postalcode = Postalcode,
                Email = Email,
                ManagerId = ManagerId,
                Manager = Manager,
                ProvinceId = ProvinceId,
                CityId = CityId,
                CountyId = CountyId,
                Address = Address,
                WebAddress = WebAddress,
                FoundedTime = FoundedTime,
                BusinessScope = BusinessScope,
                Layer = Layer,
                SortCode = SortCode,
                DeleteMark = DeleteMark,
                EnabledMark = EnabledMark,
                Description = Description,
                CreateUserId = CreateUserId,
                CreateUserName = CreateUserName,
                ModifyUserId = ModifyUserId,
                ModifyUserName = ModifyUserName
            };
        }
    }
}
