/*
 * Manages module records: toggling their enabled flag, saving one or many, deleting them, and
 * listing them filtered and paged. New records are told apart from existing ones by an empty
 * ModuleId, and the toggle reuses the single-record save. Reads start from the inherited Find()
 * query, except the per-user menu query, which runs raw SQL through Dapper on DbConnection(). The
 * batch save and the delete with children stage every change on the shared _context and write them
 * with one SaveChangesAsync call. Both paged queries parse ConditionJson, add one filter per
 * recognised non-empty key, count, then order and cut out a page.
 */
using System.Data;
using System.Text;
using Microsoft.EntityFrameworkCore;
using Dapper;
using Jalrano;
using EvneZa.AdminApplication.Entity;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Linq;
using EvneZa.Core;
using Jalrano.Models;
using Jalrano.Json;
using Microsoft.Extensions.Caching.Memory;


namespace EvneZa.AdminApplication.Module
{
    /// <summary>
    /// 模块管理
    /// </summary>
    public class ModuleService : BaseEntityService<ModuleEntity>, IService
    {

        /// <summary>
        /// Only hands the context to the base class, which supplies Find, AddAsync, UpdateAsync,
        /// RemoveAsync(entity), DbConnection and _context used below.
        /// </summary>
        public ModuleService(BaseDbContext dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// 修改状态
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task<int> Enabled(string keyValue)
        {
            // FirstOrDefaultAsync yields null when no module has this id, and the next line turns
            // that into an ArgumentNullException naming keyValue.
            ModuleEntity entity = await Find().FirstOrDefaultAsync(t => t.ModuleId == keyValue);
            ArgumentNullException.ThrowIfNull(entity, nameof(keyValue));

            // The flag flips only from 1 to 0; any other stored value, such as 0 or 2, becomes 1.
            entity.EnabledMark = entity.EnabledMark == 1 ? 0 : 1;
            // The entity came from the database with its ModuleId set, so SaveForm takes its
            // update branch and also refreshes ModifyDate.
            return await SaveForm(entity);
        }

        /// <summary>
        /// 实体对象
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task<ModuleEntity> GetEntity(string keyValue)
        {
            // Returns null rather than throwing when no module matches.
            return await Find().FirstOrDefaultAsync(t => t.ModuleId == keyValue);
        }

        /// <summary>
        /// 保存模块实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public async Task<int> SaveForm(ModuleEntity entity)
        {
            // A null or empty ModuleId selects the insert branch; this method does not assign
            // ModuleId itself.
            if (string.IsNullOrEmpty(entity.ModuleId))
            {
                entity.DeleteMark = 0;
                // CreateDate and ModifyDate come from two separate reads of the local clock, so
                // they can differ by a few ticks.
                entity.CreateDate = DateTime.Now;
                entity.ModifyDate = DateTime.Now;
                return await AddAsync(entity);
            }
            else
            {
                // Only ModifyDate is stamped on update; CreateDate and DeleteMark keep whatever
                // the caller's entity holds.
                entity.ModifyDate = DateTime.Now;
                return await UpdateAsync(entity);
            }
        }

        /// <summary>
        /// 保存表单（新增、修改）
        /// </summary>
        /// <param name="list">模块实体</param> 
        /// <returns></returns>
        public async Task<int> SaveForm(List<ModuleEntity> list)
        {
            // Unlike the single-entity overload, new items here are also forced to EnabledMark =
            // 1; nothing is written inside the loop, only staged on _context.
            foreach (var item in list)
            {
                if (string.IsNullOrEmpty(item.ModuleId))
                {
                    item.CreateDate = DateTime.Now;
                    item.DeleteMark = 0;
                    item.EnabledMark = 1;
                    item.ModifyDate = DateTime.Now;
                    // Marks the item as Added; the insert happens at SaveChangesAsync below.
                    await _context.AddAsync(item);
                }
                else
                {
                    item.ModifyDate = DateTime.Now;
                    // Update marks the item and all of its properties as modified, so every column
                    // is written, not only changed ones.
                    _context.Update(item);
                }
            }

            // Returns the number of rows written; for two new items and one existing item that is
            // 3, and an empty list returns 0.
            return await _context.SaveChangesAsync();
        }

        /// <summary>
        /// 删除菜单功能及其子菜单
        /// </summary>
        /// <param name="id">菜单id</param>
        /// <returns></returns>
        public async Task<int> RemoveAsync(string id)
        {
            // Only direct children (ParentId equal to id) are removed; modules below those
            // children are left in place.
            List<ModuleEntity> list = await Find().Where(t => t.ParentId == id).ToListAsync();
            _context.RemoveRange(list);
            // FirstAsync throws when the id does not exist; the children were only staged at that
            // point, so nothing reaches the database.
            ModuleEntity entity = await Find().Where(t => t.ModuleId == id).FirstAsync();
            _context.Remove(entity);
            // Children and the parent are deleted in one save, so a module with three children
            // gives 4 when all succeed.
            return await _context.SaveChangesAsync();
        }
        /// <summary>
        /// 删除某个模块
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<int> Remove(string id)
        {
            // Deletes just this one module, leaving its children; a missing id throws
            // ArgumentNullException naming id.
            var o = await Find().FirstOrDefaultAsync(t => t.ModuleId == id);
            ArgumentNullException.ThrowIfNull(o, nameof(id));

            // Passes the loaded entity to the inherited RemoveAsync overload, not to
            // RemoveAsync(string) above.
            return await RemoveAsync(o);
        }




        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="pagination"></param>
        /// <returns></returns>

        public async Task<QueryResult> GetPaginaList(Pagination pagination)
        {

            // Filters are appended to this query one by one, and none runs until CountAsync below.
            var iQuery = Find();
            // 查询条件
            if (!string.IsNullOrEmpty(pagination.ConditionJson) && pagination.ConditionJson != "")
            {
                // Any exception while parsing or reading a value is swallowed; filters added
                // before the failure stay on iQuery and the query still runs, while later keys are
                // ignored.
                try
                {
                    var obj = JsonExtend.ToJObject(pagination.ConditionJson);
                    // Text keys match by substring, so a parentId condition of "1" also matches
                    // modules whose ParentId is "10" or "21".
                    if (obj["parentId"] != null && !string.IsNullOrEmpty(obj["parentId"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.ParentId.Contains(obj["parentId"].ToString()));
                    }
                    if (obj["enCode"] != null && !string.IsNullOrEmpty(obj["enCode"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.EnCode.Contains(obj["enCode"].ToString()));
                    }
                    if (obj["fullName"] != null && !string.IsNullOrEmpty(obj["fullName"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.FullName.Contains(obj["fullName"].ToString()));
                    }
                    if (obj["icon"] != null && !string.IsNullOrEmpty(obj["icon"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.Icon.Contains(obj["icon"].ToString()));
                    }
                    if (obj["urlAddress"] != null && !string.IsNullOrEmpty(obj["urlAddress"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.UrlAddress.Contains(obj["urlAddress"].ToString()));
                    }
                    if (obj["target"] != null && !string.IsNullOrEmpty(obj["target"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.Target.Contains(obj["target"].ToString()));
                    }
                    if (obj["allowExpand"] != null && !string.IsNullOrEmpty(obj["allowExpand"].ToString()))
                    {
                        // Integer keys are read as int before building an equality filter; a value
                        // that cannot be read that way ends up in the empty catch.
                        var allowExpand = obj["allowExpand"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.AllowExpand == allowExpand);
                    }
                    if (obj["allowEdit"] != null && !string.IsNullOrEmpty(obj["allowEdit"].ToString()))
                    {
                        var allowEdit = obj["allowEdit"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.AllowEdit == allowEdit);
                    }
                    if (obj["allowDelete"] != null && !string.IsNullOrEmpty(obj["allowDelete"].ToString()))
                    {
                        var allowDelete = obj["allowDelete"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.AllowDelete == allowDelete);
                    }
                    if (obj["sortCode"] != null && !string.IsNullOrEmpty(obj["sortCode"].ToString()))
                    {
                        var sortCode = obj["sortCode"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.SortCode == sortCode);
                    }
                    if (obj["deleteMark"] != null && !string.IsNullOrEmpty(obj["deleteMark"].ToString()))
                    {
                        var deleteMark = obj["deleteMark"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.DeleteMark == deleteMark);
                    }
                    if (obj["enabledMark"] != null && !string.IsNullOrEmpty(obj["enabledMark"].ToString()))
                    {
                        var enabledMark = obj["enabledMark"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.EnabledMark == enabledMark);
                    }
                    if (obj["description"] != null && !string.IsNullOrEmpty(obj["description"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.Description.Contains(obj["description"].ToString()));
                    }
                    if (obj["createUserId"] != null && !string.IsNullOrEmpty(obj["createUserId"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.CreateUserId.Contains(obj["createUserId"].ToString()));
                    }
                    if (obj["createUserName"] != null && !string.IsNullOrEmpty(obj["createUserName"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.CreateUserName.Contains(obj["createUserName"].ToString()));
                    }
                    if (obj["modifyUserId"] != null && !string.IsNullOrEmpty(obj["modifyUserId"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.ModifyUserId.Contains(obj["modifyUserId"].ToString()));
                    }
                    if (obj["modifyUserName"] != null && !string.IsNullOrEmpty(obj["modifyUserName"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.ModifyUserName.Contains(obj["modifyUserName"].ToString()));
                    }
                }
                catch
                {
                }

            }

            // Counted after filtering but before Skip and Take, so Count is the total number of
            // matches, not the page size; ModuleId is the tie-break after SortCode, which keeps
            // rows with equal SortCode in a fixed order from page to page.
            int count = await iQuery.CountAsync();
            //前端传的是从第一页开始，但是skip(0)表示从第一页开始，所以将每页行数*（当前页数-1）
            //比如每页10行，显示第5页，则将每页行数*（当前页数-1）=10*（5-1）=40;-》skip(40)take(10);翻页
            iQuery = iQuery.OrderBy(t => t.SortCode).ThenBy(t => t.ModuleId).Skip((pagination.Page - 1) * pagination.Rows)
                .Take(pagination.Rows);
            // Count carries the total match count and Data carries only the rows of the requested
            // page.
            QueryResult queryResult = new QueryResult();
            queryResult.Count = count;
            queryResult.Data = await iQuery.ToListAsync();
            return queryResult;
        }

        /// <summary>
        /// 获取模块集合用于前台菜单的展示
        /// </summary>
        /// <returns></returns>
        public async Task<List<ModuleEntity>> GetModuleEnableList()
        {
            // Returns modules that are not deleted and are enabled, ordered by SortCode;
            // AsNoTracking means _context does not track the returned objects.
            return await Find().AsNoTracking().Where(t => t.DeleteMark == 0 && t.EnabledMark == 1).OrderBy(s => s.SortCode).ToListAsync();
        }


 
        /// <summary>
        /// 菜单列表,传入用户Id拿可操作权限菜单
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public async Task<List<ModuleEntity>> GetMenuListRole(string userId)
        {
            // The connection comes from the base class; Dapper opens it for the query if it is
            // closed and closes it again afterwards.
            IDbConnection dbConnection = DbConnection();
            var sqlBuilder = new StringBuilder();
            // Inside the subquery AND binds tighter than OR, so a module qualifies when an
            // ItemType 1 authorization targets either one of the user's related objects or the
            // user id itself; IN returns each module once even if it is authorized both ways.
            sqlBuilder.Append(@"SELECT  *
                            FROM    Base_Module
                            WHERE   ModuleId IN (
                                    SELECT  ItemId
                                    FROM    Base_Authorize
                                    WHERE   ItemType = 1
                                            AND ( ObjectId IN (
                                                  SELECT    ObjectId
                                                  FROM      Base_UserRelation
                                                  WHERE     UserId = @UserId ) )
                                            OR (ItemType = 1 and ObjectId = @UserId) )
                        AND EnabledMark =1 AND DeleteMark = 0 Order By SortCode");

            // The anonymous property name must match @UserId in the SQL; the user id is sent as a
            // parameter, not spliced into the text.
            var parameters = new { UserId = userId };

            // The builder holds one literal, so the template is exactly that SQL text.
            var template = sqlBuilder.ToString();

            // Dapper maps result columns onto ModuleEntity properties by name.
            var result = await dbConnection.QueryAsync<ModuleEntity>(template, parameters);
            return result.ToList();
        }


        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="parentid"></param>
        /// <returns></returns>
        public Task<List<ModuleEntity>> GetList(string parentid)
        {
            // Returns the EF task directly without awaiting; ParentId must match exactly, deleted
            // rows are excluded, and disabled ones are included.
            return Find().AsNoTracking().Where(t => t.DeleteMark == 0 && t.ParentId == parentid).OrderBy(s => s.SortCode).ToListAsync();
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="parentid"></param>
        /// <returns></returns>




        public async Task<QueryResult> GetPaginaList(Pagination pagination, string parentid = "0")
        {

            // parentid defaults to "0" and filters by exact ParentId before any condition; a
            // parentId key in ConditionJson then narrows further by substring, so parentid "0"
            // with condition "1" returns nothing.
            var iQuery = Find();
            // 查询条件
            iQuery = iQuery.Where(t => t.ParentId == parentid);
            if (!string.IsNullOrEmpty(pagination.ConditionJson) && pagination.ConditionJson != "")
            {
                try
                {
                    // Same key handling as the other overload, plus the integer keys isMenu and
                    // isPublic.
                    var obj = JsonExtend.ToJObject(pagination.ConditionJson);
                    if (obj["parentId"] != null && !string.IsNullOrEmpty(obj["parentId"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.ParentId.Contains(obj["parentId"].ToString()));
                    }
                    if (obj["enCode"] != null && !string.IsNullOrEmpty(obj["enCode"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.EnCode.Contains(obj["enCode"].ToString()));
                    }
                    if (obj["fullName"] != null && !string.IsNullOrEmpty(obj["fullName"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.FullName.Contains(obj["fullName"].ToString()));
                    }
                    if (obj["icon"] != null && !string.IsNullOrEmpty(obj["icon"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.Icon.Contains(obj["icon"].ToString()));
                    }
                    if (obj["urlAddress"] != null && !string.IsNullOrEmpty(obj["urlAddress"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.UrlAddress.Contains(obj["urlAddress"].ToString()));
                    }
                    if (obj["target"] != null && !string.IsNullOrEmpty(obj["target"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.Target.Contains(obj["target"].ToString()));
                    }
                    if (obj["isMenu"] != null && !string.IsNullOrEmpty(obj["isMenu"].ToString()))
                    {
                        var isMenu = obj["isMenu"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.IsMenu == isMenu);
                    }
                    if (obj["allowExpand"] != null && !string.IsNullOrEmpty(obj["allowExpand"].ToString()))
                    {
                        var allowExpand = obj["allowExpand"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.AllowExpand == allowExpand);
                    }
                    if (obj["isPublic"] != null && !string.IsNullOrEmpty(obj["isPublic"].ToString()))
                    {
                        var isPublic = obj["isPublic"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.IsPublic == isPublic);
                    }
                    if (obj["allowEdit"] != null && !string.IsNullOrEmpty(obj["allowEdit"].ToString()))
                    {
                        var allowEdit = obj["allowEdit"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.AllowEdit == allowEdit);
                    }
                    if (obj["allowDelete"] != null && !string.IsNullOrEmpty(obj["allowDelete"].ToString()))
                    {
                        var allowDelete = obj["allowDelete"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.AllowDelete == allowDelete);
                    }
                    if (obj["sortCode"] != null && !string.IsNullOrEmpty(obj["sortCode"].ToString()))
                    {
                        var sortCode = obj["sortCode"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.SortCode == sortCode);
                    }
                    if (obj["deleteMark"] != null && !string.IsNullOrEmpty(obj["deleteMark"].ToString()))
                    {
                        var deleteMark = obj["deleteMark"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.DeleteMark == deleteMark);
                    }
                    if (obj["enabledMark"] != null && !string.IsNullOrEmpty(obj["enabledMark"].ToString()))
                    {
                        var enabledMark = obj["enabledMark"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.EnabledMark == enabledMark);
                    }
                    if (obj["description"] != null && !string.IsNullOrEmpty(obj["description"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.Description.Contains(obj["description"].ToString()));
                    }
                    if (obj["createUserId"] != null && !string.IsNullOrEmpty(obj["createUserId"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.CreateUserId.Contains(obj["createUserId"].ToString()));
                    }
                    if (obj["createUserName"] != null && !string.IsNullOrEmpty(obj["createUserName"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.CreateUserName.Contains(obj["createUserName"].ToString()));
                    }
                    if (obj["modifyUserId"] != null && !string.IsNullOrEmpty(obj["modifyUserId"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.ModifyUserId.Contains(obj["modifyUserId"].ToString()));
                    }
                    if (obj["modifyUserName"] != null && !string.IsNullOrEmpty(obj["modifyUserName"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.ModifyUserName.Contains(obj["modifyUserName"].ToString()));
                    }
                }
                catch
                {
                }

            }

            // The total again counts the whole filtered set, including the exact ParentId filter.
            int count = await iQuery.CountAsync();
            //前端传的是从第一页开始，但是skip(0)表示从第一页开始，所以将每页行数*（当前页数-1）
            //比如每页10行，显示第5页，则将每页行数*（当前页数-1）=10*（5-1）=40;-》skip(40)take(10);翻页
            iQuery = iQuery.OrderBy(t => t.SortCode).Skip((pagination.Page - 1) * pagination.Rows)
                .Take(pagination.Rows);
            // Ordering here is by SortCode alone, with no second key, so the database decides the
            // relative order of rows with equal SortCode on each page.
            QueryResult queryResult = new QueryResult();
            queryResult.Count = count;
            queryResult.Data = await iQuery.ToListAsync();
            return queryResult;
        }


    }
}
