using System.ComponentModel;

namespace EvneZa.AdminApplication.Enums
{
    /// <summary>
    /// 授权项类型
    /// </summary>
    public enum AuthorizeItemTypeEnum
    {
        /// <summary>
        /// 菜单
        /// </summary>
        [Description("菜单")]
        Menu = 1,
    }
}
