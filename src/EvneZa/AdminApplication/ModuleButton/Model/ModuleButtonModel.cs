using System.ComponentModel.DataAnnotations;
using EvneZa.AdminApplication.Entity;

namespace EvneZa.AdminApplication.ModuleButton.Model;

/// <summary>
/// 模块（菜单）按钮模型
/// </summary>
public class ModuleButtonModel()
{
    /// <summary>
    /// 模块（菜单）按钮主键
    /// </summary>
    [StringLength(250)]
    public string? ModuleButtonId { get; set; }

    /// <summary>
    /// 菜单按钮主键
    /// </summary>
    [StringLength(250)]
    public string? ModuleId { get; set; }

    /// <summary>
    /// 父主键
    /// </summary>
    [StringLength(250)]
    public string? ParentId { get; set; }

    /// <summary>
    /// 菜单图标
    /// </summary>
    [StringLength(250)]
    public string? Icon { get; set; }

    /// <summary>
    /// 编码
    /// </summary>
    [StringLength(250)]
    public string? EnCode { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    [StringLength(250)]
    public string? FullName { get; set; }

    /// <summary>
    /// 操作地址
    /// </summary>
    [StringLength(250)]
    public string? ActionAddress { get; set; }

    /// <summary>
    /// 排序码
    /// </summary>
    public int SortCode { get; set; }


    /// <summary>
    /// 转实体信息
    /// </summary>
    /// <returns></returns>
    public ModuleButtonEntity ToEntity()
    {
        // Copies every field as given. A null or empty ModuleButtonId makes
        // ModuleButtonService.SaveForm add a new record; any other value updates the record with
        // that key. A property added to this model needs its own line here to be saved.
        return new()
        {
            ModuleButtonId = ModuleButtonId,
            ModuleId = ModuleId,
            ParentId = ParentId,
            Icon = Icon,
            EnCode = EnCode,
            FullName = FullName,
            ActionAddress = ActionAddress,
            SortCode = SortCode,

        };
    }
}
