/*
 * Carries the fields of one data dictionary category, with 250-character limits on most text
 * properties. ToEntity turns it into the DataItemEntity that DataItemService saves. Its integer
 * flags are non-nullable and default to 0.
 */
using System.Text.Json;
using System.ComponentModel.DataAnnotations;
using System.IdentityModel.Tokens.Jwt;
using Jalrano;
using EvneZa.AdminApplication.Entity;
using EvneZa.AdminApplication.Model;

namespace EvneZa.AdminApplication.DataItem.Model;
/// <summary>
/// 数据字典信息  
/// </summary>  
public class DataItemModel
{
    /// <summary>  
    /// Id  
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
    public string ItemValue { get; set; }

    /// <summary>  
    /// 树形  
    /// </summary>  
    public int IsTree { get; set; } = 0;

    /// <summary>  
    /// 层级  
    /// </summary>  
    public int IsNav { get; set; } = 0;

    /// <summary>  
    /// 排序  
    /// </summary>  
    public int SortCode { get; set; } = 0;

    /// <summary>  
    /// 删除标记  
    /// </summary>  
    public int DeleteMark { get; set; } = 0;

    /// <summary>  
    /// 有效标志  
    /// </summary>  
    public int EnabledMark { get; set; } = 0;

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
    /// Copies the model into a new DataItemEntity without setting CreateDate or ModifyDate.
    /// DataItemService.SaveForm fills those dates, and an empty ItemId there makes the row an
    /// insert.
    /// </summary>
    public DataItemEntity ToEntity()
    {
        DataItemEntity info = new DataItemEntity();
        info.ItemId = this.ItemId;
        info.ParentId = this.ParentId;
        info.ItemCode = this.ItemCode;
        info.ItemName = this.ItemName;
        // IsTree, IsNav, DeleteMark and EnabledMark are plain ints defaulting to 0. A model built
        // without them therefore writes 0 instead of null, unlike the nullable marks in
        // DataItemDetailModel.
        info.IsTree = this.IsTree;
        info.IsNav = this.IsNav;
        info.SortCode = this.SortCode;
        info.DeleteMark = this.DeleteMark;
        info.EnabledMark = this.EnabledMark;
        info.Description = this.Description;
        info.CreateUserId = this.CreateUserId;
        info.CreateUserName = this.CreateUserName;
        info.ModifyUserId = this.ModifyUserId;
        info.ModifyUserName = this.ModifyUserName;
        // The entity is returned unsaved; it reaches the database only through a later service
        // call.
        return info;
    }
}
