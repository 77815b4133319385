/*
 * Serves role-permission endpoints: an organization tree for the signed-in user, a role's module
 * and button tree with the keys already granted to it, and saving a role's grants.
 * GetOrganizeTreeJson loads the current account and, unless the account is a system account, keeps
 * only the organizations granted to the user's role through authorize records. AddAuthnChildNode
 * then nests that flat list by ParentId, starting from "0". The user's own organization is put
 * first as a separate node and the tree is serialized to JSON. The other two endpoints pass the
 * role id to PermissionAppliction.
 */
using EvneZa.AdminApplication;
using EvneZa.AdminApplication.Application;
using EvneZa.AdminApplication.Authorize;
using EvneZa.AdminApplication.Entity;
using EvneZa.AdminApplication.Model;
using EvneZa.AdminApplication.Models;
using EvneZa.AdminApplication.Organize;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Jalrano;
using Jalrano.Json;
using System.Text.Json;
using VelteNo.Host.Controllers;
namespace EvneZa.AdminApplication.Controller
{
/// <summary>
/// 权限管理接口
/// </summary>
/// <remarks>
/// 2024-08-06 解决依赖注入问题的关键操作：
/// 
/// 1. 在构造函数中注入：
/// 重构权限管理控制器，通过构造函数注入权限服务层、组织机构服务层和账户服务层的实例。
/// 使用这些注入的服务实例来处理请求并生成响应，而不是直接实例化服务类或调用静态方法。
/// 
/// 2. 异步获取当前登录用户信息：
/// 在获取当前登录用户信息时，使用异步方法获取用户信息。
/// 在获取当前登录用户信息时，使用注入的账户服务层实例的GetCurrent方法。
/// 
/// 3. 优化查询和过滤逻辑：
/// 在查询和过滤逻辑中，直接使用注入的服务实例进行数据库操作。
/// 例如，在GetOrganizeTreeJson方法中，直接使用organizeService和authorizeService来查询和过滤组织机构数据。
/// 
/// 4. 处理树形数据结构：
/// 在处理树形数据结构时，使用注入的服务实例获取当前登录用户信息，增加当前登录用户的机构节点。
/// 在处理树形数据结构时，使用注入的organizeService实例获取当前登录用户的组织机构信息，增加当前登录用户的机构节点。
/// </remarks>
    public class PermissionController : BaseAdminController
    {
        private readonly PermissionAppliction permissionApp;
        private readonly OrganizeService organizeService;
        private readonly IAccountService accountService;
        private readonly AuthorizeService authorizeService;

        public PermissionController(PermissionAppliction permissionApp, OrganizeService organizeService, IAccountService accountService, AuthorizeService authorizeService)
        {
            this.permissionApp = permissionApp;
            this.organizeService = organizeService;
            this.accountService = accountService;
            this.authorizeService = authorizeService;
        }

        #region 权限操作


        [HttpPost("GetOrganizeTreeJson")]
        public async Task<ResultValue> GetOrganizeTreeJson()
        {
            ResultValue result = ResultValue.Current;
            // The current account supplies RoleId for the authorize filter and OrganizeId for the
            // node prepended below.
            var current = await accountService.GetCurrent();
            var data = organizeService.Find();
            if (!accountService.IsSystem)
            {
                // Keeps authorize records of the organize category with ItemType 5 whose ObjectId
                // is the current role; their ItemId values are organization ids.
                List<AuthorizeEntity> authorizeDatas = authorizeService.Find().Where(t => t.Category == (int)Enums.AuthorizeTypeEnum.Organize && t.ItemType == 5 && t.ObjectId == current.RoleId).ToList();
                var orgArr = authorizeDatas.Select(t => t.ItemId).ToArray();
                // Keeps organizations whose id is in orgArr and sorts them by SortCode, so
                // siblings come out in that order.
                data = data.Where(t => orgArr.Contains(t.OrganizeId)).OrderBy(t => t.SortCode);
            }
            // Roots are entries with ParentId "0". An organization whose parent was filtered out
            // is never reached, so it and all its descendants are left out of the tree.
            var treelist = AddAuthnChildNode(data.ToList());
            // Inserted at index 0 after the tree is built, so the user's organization is always
            // first whatever its SortCode; this node gets no children here.
            treelist.Insert(0, new EasyTreeData { Id = current.OrganizeId, Text = (await organizeService.GetEntity(current.OrganizeId)).FullName, IconCls = "icon-view" });
            result.Data = treelist.ToJson();
            return result;
        }

        /// <summary>
        /// Recursive: each call scans the whole list for children of parentId. Example: A (parent
        /// "0") and B (parent A) give [A{Children:[B{Children:[]}]}].
        /// </summary>
        private List<EasyTreeData> AddAuthnChildNode(List<OrganizeEntity> list, string parentId = "0")
        {
            List<EasyTreeData> trees = new List<EasyTreeData>();
            foreach (OrganizeEntity item in list.FindAll(t => t.ParentId == parentId))
            {
                var t = new EasyTreeData(item.OrganizeId, item.FullName, "icon-view", "open");
                t.Children = AddAuthnChildNode(list, item.OrganizeId);
                trees.Add(t);
            }
            return trees;
        }


        [HttpGet("role/ModuleButtonTreeJson/{roleId}")]
        public async Task<ResultValue> ModuleButtonTreeJson(string roleId)
        {
            ResultValue result = ResultValue.Current;
            var treeData = await permissionApp.ModuleButtonTreeJson(roleId);
            var keys = await permissionApp.AuthorizedKeyList(roleId);

            // Tree and granted ids go back together, so the response holds the full tree beside
            // the ids already assigned to the role.
            result.Data = new
            {
                checkedKeys = keys,
                treeData = treeData
            };
            return result;
        }
        [HttpPost("role/SaveAuthorize")]
        public async Task<ResultValue> SaveAuthorize(PermissionAuthorizeModel model)
        {
            string roleId = model.RoleId;
            string moduleIds = model.ModuleIds;
            string moduleButtonIds = model.ModuleButtonIds;
            string moduleColumnIds = model.ModuleColumnIds;
            string authorizeDataJson = model.AuthorizeDataJson;
            ResultValue result = ResultValue.Current;
            // Only roleId is checked; empty module, button or column id strings are passed on
            // unchanged.
            if (string.IsNullOrEmpty(roleId))
            {
                result.Code = CodeStatus.Error;
                result.Msg = "数据不合法";
                return result;
            }
            // Grants are stored under the Role authorize type with roleId as the owner; on this
            // path the result is returned without a Code or Msg being set.
            await permissionApp.SaveAuthorize(Enums.AuthorizeTypeEnum.Role, roleId, moduleIds, moduleButtonIds, moduleColumnIds, authorizeDataJson);
            return result;
        }
        #endregion
    }
}
