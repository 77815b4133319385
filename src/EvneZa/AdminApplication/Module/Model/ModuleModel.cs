using EvneZa.AdminApplication.Entity;

using System.ComponentModel.DataAnnotations;

namespace EvneZa.AdminApplication.Module.Model;

/// <summary>
/// 模块（菜单）模型
/// </summary>
public class ModuleModel
{
    /// <summary>
    /// 模块（菜单）主键
    /// </summary>
    [StringLength(250)]
    public string? ModuleId { get; set; }

    /// <summary>
    /// 父级主键
    /// </summary>
    [StringLength(250)]
    public string? ParentId { get; set; }

    /// <summary>
    /// 编号
    /// </summary>
    [StringLength(250)]
    public string? EnCode { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    [StringLength(250)]
    public string? FullName { get; set; }

    /// <summary>
    /// 菜单图标
    /// </summary>
    [StringLength(250)]
    public string? Icon { get; set; }

    /// <summary>
    /// 链接地址
    /// </summary>
    [StringLength(250)]
    public string? UrlAddress { get; set; }

    /// <summary>
    /// 打开方式
    /// </summary>
    [StringLength(250)]
    public string? Target { get; set; }

    /// <summary>
    /// 是否菜单
    /// </summary>
    public int IsMenu { get; set; }

    /// <summary>
    /// 允许展开
    /// </summary>
    public int AllowExpand { get; set; }

    /// <summary>
    /// 公共选项
    /// </summary>
    public int IsPublic { get; set; }

    /// <summary>
    /// 允许编辑
    /// </summary>
    public int AllowEdit { get; set; }

    /// <summary>
    /// 允许删除
    /// </summary>
    public int AllowDelete { get; set; }

    /// <summary>
    /// 排序码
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
    public string? Description { get; set; }

    /// <summary>
    /// 创建人主键
    /// </summary>
    [StringLength(250)]
    public string? CreateUserId { get; set; }

    /// <summary>
    /// 创建人
    /// </summary>
    [StringLength(250)]
    public string? CreateUserName { get; set; }

    /// <summary>
    /// 修改人主键
    /// </summary>
    [StringLength(250)]
    public string? ModifyUserId { get; set; }

    /// <summary>
    /// 修改人
    /// </summary>
    [StringLength(250)]
    public string? ModifyUserName { get; set; }

    /// <summary>
    /// 转实体信息
    /// </summary>
    /// <returns></returns>
    public ModuleEntity ToEntity()
    {
        // Only the fields assigned below reach the stored record. A property added to this model
        // stays on the form unless it is also copied here. Each call builds a fresh entity, so
        // later edits to this model do not change an entity already returned.
        ModuleEntity moduleEntity = new()
        {
            ModuleId = ModuleId,
            ParentId = ParentId,
            EnCode = EnCode,
            FullName = FullName,
            Icon = Icon,
            UrlAddress = UrlAddress,
            Target = Target,
            AllowExpand = AllowExpand,
            AllowEdit = AllowEdit,
            AllowDelete = AllowDelete,
            SortCode = SortCode,
            DeleteMark = DeleteMark,
            EnabledMark = EnabledMark,
            Description = Description,
            CreateUserId = CreateUserId,
            CreateUserName = CreateUserName,
            ModifyUserId = ModifyUserId,
            ModifyUserName = ModifyUserName

        };
        // The returned entity is not attached or saved here; storing it is left to the caller.
        return moduleEntity;
    }
}
