/*
 * Serves role permission data: the modules a user may route to, the menu, button and organisation
 * grants a role holds, checkbox trees for editing those grants, and saving new grant sets. Grants
 * are AuthorizeEntity rows keyed by ObjectId (the role) and ItemId (a module, button or
 * organisation id), told apart by ItemType (menu, 2 for buttons, 5 for organisations) and
 * Category. The read methods join or match these rows against the module, module button and
 * organisation services. The tree methods turn flat lists into nested nodes by following ParentId,
 * starting from roots whose ParentId is "0". The save methods delete the object's existing grants
 * of the relevant kind and then insert one row per submitted id.
 */
using Jalrano;
using EvneZa.AdminApplication.Authorize;
using EvneZa.AdminApplication.Entity;
using EvneZa.AdminApplication.Enums;
using EvneZa.AdminApplication.Models;
using EvneZa.AdminApplication.Module;
using EvneZa.AdminApplication.ModuleButton;
using EvneZa.AdminApplication.Organize;
using EvneZa.Core.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.Extensions.Logging;
using System.Data;
using System.Linq.Expressions;


namespace EvneZa.AdminApplication.Application
{
    public class PermissionAppliction : IService
    {
        private readonly AuthorizeService authorizeService;
        private readonly ModuleService moduleService;
        private readonly ModuleButtonService moduleButtonService;
        private readonly ILogger<PermissionAppliction> logger;
        private readonly IAccountService accountService;
        private readonly OrganizeService organizeService;

        public PermissionAppliction(AuthorizeService authorizeService, ModuleService moduleService, ModuleButtonService moduleButtonService, ILogger<PermissionAppliction> logger, IAccountService accountService, OrganizeService organizeService)
        {
            this.authorizeService = authorizeService;
            this.moduleService = moduleService;
            this.moduleButtonService = moduleButtonService;
            this.logger = logger;
            this.accountService = accountService;
            this.organizeService = organizeService;
        }

        public async Task<List<ModuleEntity>> RoutesList()
        {
            // The current account decides both the branch and, for ordinary users, which role's
            // grants are read.
            var currentEntity = await accountService.GetCurrent();
            // A user with ISystem 1 sees every enabled, undeleted module; anyone else sees only
            // the enabled, undeleted modules granted to their role as menu items (ItemType 1).
            if (currentEntity.ISystem == 1)
            {
                return await moduleService.Find().Where(t => t.EnabledMark == 1 && t.DeleteMark == 0).OrderBy(t => t.SortCode).ToListAsync();
            }
            else
            {
                // The join yields one module per matching grant row, and ordering by SortCode
                // happens in memory after the rows are fetched.
                return (await (from a in authorizeService.Find().Where(t => t.ItemType == (int)AuthorizeItemTypeEnum.Menu && t.ObjectId == currentEntity.RoleId)
                               join m in moduleService.Find().Where(t => t.EnabledMark == 1 && t.DeleteMark == 0) on a.ItemId equals m.ModuleId
                               select m).ToListAsync()).OrderBy(t => t.SortCode).ToList();
            }
        }

        public async Task<List<string>> AuthorizedKeyList(string roleId)
        {
            // Returns only the ItemIds of the role's menu and button grants, untracked; an unknown
            // role gives an empty list.
            return await authorizeService.Find().AsNoTracking().Where(t => t.ObjectId == roleId && (t.ItemType == (int)AuthorizeItemTypeEnum.Menu || t.ItemType == 2)).Select(s => s.ItemId).ToListAsync();
        }

        public async Task<List<AuthorizeEntity>> AuthorizedDataList(string roleId)
        {
            // Same filter as AuthorizedKeyList, but returns whole grant rows instead of their
            // ItemIds.
            return await authorizeService.Find().AsNoTracking().Where(t => t.ObjectId == roleId && (t.ItemType == (int)AuthorizeItemTypeEnum.Menu || t.ItemType == 2)).ToListAsync();
        }

        public async Task<List<EasyTreeData>> ModuleButtonTreeJson(string roleId)
        {

            // Both menu and button grants are loaded because the tree marks a node checked by
            // ItemId alone, whether it is a module or a button.
            var existModuleButton = authorizeService.Find().Where(t => t.ObjectId == roleId && (t.ItemType == (int)AuthorizeItemTypeEnum.Menu || t.ItemType == 2)).ToList();
            var modules = await moduleService.GetModuleEnableList();
            var moduleButtons = await moduleButtonService.Find().OrderBy(t => t.SortCode).ToListAsync();
            // Only enabled modules reach the tree, so a module whose parent is not in that list is
            // left out along with its whole subtree.
            var treeList = AddChildButtonNode(modules, moduleButtons, existModuleButton);

            return treeList;
        }

        public async Task<int> SaveAuthorize(AuthorizeTypeEnum authorizeType, string objectId, string moduleIds, string moduleButtonIds, string moduleColumnIds, string authorizeDataJson)
        {
            var _context = authorizeService.Context();
            // The transaction covers every SaveChangesAsync on this context below; success returns
            // 1, and any exception rolls back, logs and returns 0.
            using var db = _context.Database.BeginTransaction(); //开启事务
            var currentEntity = await accountService.GetCurrent();
            try
            {

                // Splitting an empty string gives one empty item, so an empty moduleIds still
                // produces one menu row with an empty ItemId; a null moduleIds throws here and is
                // caught below, returning 0.
                string[] arrayModuleId = moduleIds.Split(',');//菜单权限
                var arrayModuleButtonId = new List<string>();//按钮权限
                if (!string.IsNullOrWhiteSpace(moduleButtonIds))
                {
                    arrayModuleButtonId = moduleButtonIds.Split(',').ToList();
                }
                //删除历史权限
                // Only the menu and button grants (ItemType 1 and 2) are replaced; organisation grants stay.
                var existModuleButton = await authorizeService.Find().Where(t => t.ObjectId == objectId && (t.ItemType == (int)AuthorizeItemTypeEnum.Menu || t.ItemType == 2)).ToListAsync();
                // Old menu and button rows are removed before the new ones are inserted, so the
                // saved set fully replaces the previous one.
                await authorizeService.RemoveRangeAsync(existModuleButton);

                #region 菜单保存
                // SortCode follows the position in moduleIds, so "a,b,c" gives rows numbered 1, 2
                // and 3. Menu AuthorizeIds use the "N" format, 32 hex digits without hyphens.
                var modules = arrayModuleId.Select((item, t) =>
                {
                    return new AuthorizeEntity
                    {
                        ItemType = (int)AuthorizeItemTypeEnum.Menu,
                        ItemId = item,
                        ObjectId = objectId,
                        Category = (int)authorizeType,
                        SortCode = t + 1,
                        CreateDate = DateTime.Now,
                        CreateUserId = currentEntity.UserId,
                        CreateUserName = currentEntity.Account,
                        AuthorizeId = Guid.NewGuid().ToString("N"),
                    };
                }).ToList();

                await _context.AddRangeAsync(modules);
                await _context.SaveChangesAsync();
                #endregion

                #region 按钮保存
                // Button rows number from 1 again, independent of the menu rows, and their
                // AuthorizeIds use the default GUID format with hyphens.
                var SortCode = 1;
                foreach (var item in arrayModuleButtonId)
                {
                    AuthorizeEntity authorize = new()
                    {
                        AuthorizeId = Guid.NewGuid().ToString(),
                        CreateDate = DateTime.Now,
                        CreateUserId = currentEntity.UserId,
                        CreateUserName = currentEntity.Account,
                        Category = (int)authorizeType,
                        ObjectId = objectId,
                        ItemType = 2,
                        ItemId = item,
                        SortCode = SortCode++,
                    };
                    await _context.AddAsync(authorize);
                    // Each button row is saved on its own, but all of them stay inside the same
                    // open transaction.
                    await _context.SaveChangesAsync();
                }
                #endregion

                // Commit happens only after all menu and button rows are saved, so a failure
                // partway leaves the earlier grants in place after rollback.
                db.Commit();//提交事务
                return 1;
            }
            catch (Exception ex)
            {
                db.Rollback();//回滚事务
                logger.LogError(ex, ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// 递归添加子节点和功能菜单
        /// </summary>
        /// <param name="list"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        private List<EasyTreeData> AddChildButtonNode(List<ModuleEntity> list, List<ModuleButtonEntity> listbutton, List<AuthorizeEntity> data, string parentId = "0")
        {
            List<EasyTreeData> treeList = new List<EasyTreeData>();
            // Recurses once per module, so a module with ParentId "0" at the top of a chain A, B,
            // C yields nested nodes in that order.
            foreach (ModuleEntity item in list.FindAll(t => t.ParentId == parentId))
            {
                var tree = new EasyTreeData();
                tree.Id = item.ModuleId;
                tree.Text = item.FullName;
                tree.Children = AddChildButtonNode(list, listbutton, data, item.ModuleId);
                // Checked is true when at least one grant row has this module's id as its ItemId.
                tree.Checked = data.Count(t => t.ItemId == item.ModuleId) == 0 ? false : true;
                tree.Attributes = "0";
                // Buttons are attached only to modules that have no child modules; a module with
                // child modules never shows its own buttons. Example: if A has child B and B has
                // two buttons, A's children are [B] and B's children are the two buttons.
                if (tree.Children.Count == 0)
                {
                    var buttonBody = listbutton.FindAll(t => t.ModuleId == item.ModuleId);
                    if (buttonBody.Count > 0)
                    {
                        List<EasyTreeData> childrenButtonTreeList = new List<EasyTreeData>();
                        foreach (ModuleButtonEntity bitem in buttonBody)
                        {
                            var button = new EasyTreeData();
                            button.Id = bitem.ModuleButtonId;
                            button.Text = bitem.FullName;
                            // Attributes "1" marks a button node, while module nodes carry "0".
                            button.Attributes = "1";
                            button.Checked = data.Count(t => t.ItemId == bitem.ModuleButtonId) == 0 ? false : true;
                            if (button.Children.Count == 0)
                            {
                                // Empty child lists are replaced with null so leaf nodes carry no
                                // children.
                                button.Children = null;
                            }
                            childrenButtonTreeList.Add(button);
                        }
                        tree.Children = childrenButtonTreeList;
                    }
                    if (tree.Children.Count == 0)
                    {
                        tree.Children = null;
                    }
                }
                treeList.Add(tree);
            }
            return treeList;
        }

        public async Task<List<EasyTreeData>> OrganizeTreeJson(string roleId)
        {
            // Organisation grants are the rows with the Organize category and ItemType 5 for the
            // role.
            var existModuleButton = authorizeService.Find().Where(t => t.Category == (int)AuthorizeTypeEnum.Organize && t.ItemType == 5 && t.ObjectId == roleId).ToList();
            var data = await organizeService.Find().AsNoTracking().OrderBy(s => s.SortCode).ToListAsync();
            return GetChildNode(data, existModuleButton);
        }

        /// <summary>
        /// Unlike the module tree, leaf nodes here keep an empty Children list instead of null.
        /// </summary>
        private List<EasyTreeData> GetChildNode(List<OrganizeEntity> list, List<AuthorizeEntity> data, string parentId = "0")
        {
            List<EasyTreeData> treeList = new List<EasyTreeData>();
            foreach (OrganizeEntity item in list.FindAll(t => t.ParentId == parentId))
            {
                treeList.Add(new EasyTreeData()
                {
                    Id = item.OrganizeId,
                    Text = item.FullName,
                    Checked = data.Count(t => t.ItemId == item.OrganizeId) == 0 ? false : true,
                    Children = GetChildNode(list, data, item.OrganizeId),
                });
            }
            return treeList;
        }

        public async Task<int> SaveAuthorizeOrganize(string objectId, string organize)
        {
            // As in SaveAuthorize, an empty string yields one row with an empty ItemId.
            string[] organizeIds = organize.Split(',');
            //删除历史权限
            var existdata = authorizeService.Find().AsNoTracking().Where(t => t.ObjectId == objectId && t.Category == (int)AuthorizeTypeEnum.Organize && t.ItemType == 5).ToList();
            // The delete and the later insert are separate calls with no transaction opened here,
            // unlike SaveAuthorize.
            await authorizeService.RemoveRangeAsync(existdata);

            var SortCode = 1;
            var data = new List<AuthorizeEntity>();
            foreach (string item in organizeIds)
            {
                AuthorizeEntity authorize = new()
                {
                    CreateDate = DateTime.Now,
                    CreateUserId = accountService.Current?.UserId,
                    CreateUserName = accountService.Current?.Account,
                    Category = (int)AuthorizeTypeEnum.Organize,
                    ObjectId = objectId,
                    ItemType = 5,
                    ItemId = item,
                    SortCode = SortCode++,
                };
                data.Add(authorize);
            }
            return await authorizeService.SaveForm(data);
        }
        /// <summary>
        /// 获取机构树，仅供授权机构情况下使用
        /// </summary>
        /// <returns></returns>
        public async Task<List<EasyTreeData>> GetOrganizeTreeJson()
        {
            // Builds the tree from every organisation, with no grant check, so nothing is marked
            // checked.
            var list = await organizeService.GetAll();
            return AddAuthnChildNode(list);
        }
        private List<EasyTreeData> AddAuthnChildNode(List<OrganizeEntity> list, string parentId = "0")
        {

            // A null list yields an empty tree instead of an exception.
            if (list == null)
            {
                return new List<EasyTreeData>();
            }
            else
            {
                List<EasyTreeData> treeList = new List<EasyTreeData>();
                foreach (OrganizeEntity item in list.FindAll(t => t.ParentId == parentId))
                {
                    var tree = new EasyTreeData(item.OrganizeId, item.FullName, "icon-view", "open");
                    // Leaf nodes keep an empty Children list, as in GetChildNode.
                    tree.Children = AddAuthnChildNode(list, item.OrganizeId);
                    treeList.Add(tree);
                }
                return treeList;
            }

        }

        /// <summary>
        /// 获取角色的权限范围
        /// </summary>
        /// <param name="roleId"></param>
        /// <returns></returns>
        public async Task<List<ModuleEntity>> GetMenuData(string roleId)
        {
            // Only module-category menu grants count here, and deleted modules are dropped, but
            // disabled ones are not. The projection fills just five fields, so every other
            // ModuleEntity property keeps its default value, and sorting by SortCode happens in
            // the query.
            return await (from o in authorizeService.Find().Where(t => t.ObjectId == roleId && t.Category == (int)AuthorizeTypeEnum.Module && t.ItemType == (int)AuthorizeItemTypeEnum.Menu)
                          join m in moduleService.Find() on o.ItemId equals m.ModuleId
                          select m).Where(t => t.DeleteMark.Equals(0)).Select(s => new ModuleEntity
                          {
                              ModuleId = s.ModuleId,
                              FullName = s.FullName,
                              SortCode = s.SortCode,
                              ParentId = s.ParentId,
                              UrlAddress = s.UrlAddress
                          }).OrderBy(s => s.SortCode).ToListAsync();
        }



    }
}
