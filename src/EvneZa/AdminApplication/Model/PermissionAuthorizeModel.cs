/*
 * Carries a role id with module, button and column id strings and an AuthorizeDataJson string, all
 * as plain unparsed strings.
 */
using System.ComponentModel.DataAnnotations;

namespace EvneZa.AdminApplication.Model
{
    /// <summary>
    /// 功能权限
    /// </summary>
    public class PermissionAuthorizeModel
    {
        public string RoleId { get; set; }
        public string ModuleIds { get; set; }
        public string ModuleButtonIds { get; set; }
        public string ModuleColumnIds { get; set; }
        public string AuthorizeDataJson { get; set; }
    }

}
