/*
 * Carries the fields of one data dictionary detail row, with 250-character limits on its text
 * properties for validation. ToEntity copies them into a new DataItemDetailEntity. IsDefault and
 * SortCode default to 0, while DeleteMark and EnabledMark are nullable and stay null when the
 * caller leaves them out.
 */
using System.Text.Json;
using System.ComponentModel.DataAnnotations;
using System.IdentityModel.Tokens.Jwt;
using Jalrano;
using EvneZa.AdminApplication.Entity;
using EvneZa.AdminApplication.Model;

namespace EvneZa.AdminApplication.DataItem.Model;
/// <summary>
/// 数据字典数据信息  
/// </summary>  
public class DataItemDetailModel
{
    /// <summary>  
    /// Id  
    /// </summary>  
    [StringLength(250)]
    public string ItemDetailId { get; set; }

    /// <summary>  
    /// 字典分类  
    /// </summary>  
    [StringLength(250)]
    public string ItemId { get; set; }

    /// <summary>  
    /// 上级  
    /// </summary>  
    [StringLength(250)]
    public string ParentId { get; set; }

    /// <summary>  
    /// 编码  
    /// </summary>  
    [StringLength(250)]
    public string ItemCode { get; set; }

    /// <summary>  
    /// 简称  
    /// </summary>  
    [StringLength(250)]
    public string ItemName { get; set; }

    /// <summary>  
    /// 值  
    /// </summary>  
    [StringLength(250)]
    public string ItemValue { get; set; }

    /// <summary>  
    /// 快速查询码  
    /// </summary>  
    [StringLength(250)]
    public string QuickQuery { get; set; }

    /// <summary>  
    /// 拼音简码  
    /// </summary>  
    [StringLength(250)]
    public string SimpleSpelling { get; set; }

    /// <summary>  
    /// 默认  
    /// </summary>  
    public int IsDefault { get; set; } = 0;

    /// <summary>  
    /// 排序  
    /// </summary>  
    public int SortCode { get; set; } = 0;

    /// <summary>  
    /// 删除标记  
    /// </summary>  
    public int? DeleteMark { get; set; }

    /// <summary>  
    /// 有效标志  
    /// </summary>  
    public int? EnabledMark { get; set; }

    /// <summary>  
    /// 备注  
    /// </summary>  
    [StringLength(250)]
    public string Description { get; set; }

    /// <summary>  
    /// 创建人  
    /// </summary>  
    [StringLength(250)]
    public string CreateUserId { get; set; }

    /// <summary>  
    /// 创建人  
    /// </summary>  
    [StringLength(250)]
    public string CreateUserName { get; set; }

    /// <summary>  
    /// 修改人  
    /// </summary>  
    [StringLength(250)]
    public string ModifyUserId { get; set; }

    /// <summary>  
    /// 修改人  
    /// </summary>  
    [StringLength(250)]
    public string ModifyUserName { get; set; }

    /// <summary>
    /// Builds a fresh entity by copying every property of this model one to one. The model itself
    /// is not changed, and no dates are set here.
    /// </summary>
    public DataItemDetailEntity ToEntity()
    {
        DataItemDetailEntity info = new DataItemDetailEntity();
        // ItemDetailId is copied as given, so a null or empty value reaches the entity unchanged.
        info.ItemDetailId = this.ItemDetailId;
        info.ItemId = this.ItemId;
        info.ParentId = this.ParentId;
        info.ItemCode = this.ItemCode;
        info.ItemName = this.ItemName;
        info.ItemValue = this.ItemValue;
        info.QuickQuery = this.QuickQuery;
        info.SimpleSpelling = this.SimpleSpelling;
        // IsDefault and SortCode always carry a number, 0 when the caller did not set them.
        info.IsDefault = this.IsDefault;
        info.SortCode = this.SortCode;
        // DeleteMark and EnabledMark are nullable on both sides, so an unset mark becomes null on
        // the entity rather than 0.
        info.DeleteMark = this.DeleteMark;
        info.EnabledMark = this.EnabledMark;
        info.Description = this.Description;
        info.CreateUserId = this.CreateUserId;
        info.CreateUserName = this.CreateUserName;
        info.ModifyUserId = this.ModifyUserId;
        info.ModifyUserName = this.ModifyUserName;
        // The returned entity is a new object, so later edits to this model do not affect it.
        return info;
    }
}
