/*
 * Provides data access for module button records on top of BaseEntityService: a lookup by key,
 * single and batch saves, deletes, two paged queries and the list of buttons a role may use. Most
 * methods start from a Find() query and finish with the base class's add, update or remove
 * helpers. The batch save works differently: it queues its changes on the shared _context and
 * commits them with one SaveChangesAsync call. GetAutherButton uses EF for system callers, and for
 * everyone else it runs raw SQL through Dapper on the connection from DbConnection().
 */
using EvneZa.AdminApplication.Entity;

using Jalrano;

using Jalrano.Models;
using Jalrano.Json;

using System.Data;
using System.Linq.Expressions;
using System.Text;

using Dapper;

using Microsoft.EntityFrameworkCore;

namespace EvneZa.AdminApplication.ModuleButton;

/// <summary>
/// 模块按钮服务
/// </summary>
public class ModuleButtonService(BaseDbContext dbContext) : BaseEntityService<ModuleButtonEntity>(dbContext), IService
{
   
    /// <summary>
    /// 获取记录
    /// </summary>
    /// <param name="keyValue"></param>
    /// <returns></returns>
    public async Task<ModuleButtonEntity?> GetEntity(string keyValue)
    {
        // Returns null when no record has this key.
        return await Find().FirstOrDefaultAsync(t => t.ModuleButtonId == keyValue);
    }


    /// <summary>
    /// 保存记录（编辑、添加）
    /// </summary>
    /// <param name="entity"></param>
    /// <returns></returns>
    public async Task<int> SaveForm(ModuleButtonEntity entity)
    {
        // A null or empty key marks a new record to insert. Any other key is treated as an update
        // of an existing row.
        if (string.IsNullOrEmpty(entity.ModuleButtonId))
        {
                return await AddAsync(entity);
        }
        else
        {
                return await UpdateAsync(entity);
        }
    }

    /// <summary>
    /// 保存功能权限
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public async Task<int> SaveForm(List<ModuleButtonEntity> list)
    {
        // Each item is only tracked here. Nothing is written until the single SaveChangesAsync
        // below, so the whole list is saved together and the returned count covers every item.
        foreach (var obj in list)
        {

            if (string.IsNullOrEmpty(obj.ModuleButtonId))
            {
                await _context.AddAsync(obj);
            }
            else
            {
                _context.Update(obj);
            }
        }
        return await _context.SaveChangesAsync();
    }

    /// <summary>
    /// 删除记录
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public async Task<int> Remove(string id)
    {
        ModuleButtonEntity? obj = await Find().FirstOrDefaultAsync(t => t.ModuleButtonId == id);

        // A missing record throws an ArgumentNullException carrying the id parameter name instead
        // of returning 0.
        ArgumentNullException.ThrowIfNull(obj, nameof(id));

        return await RemoveAsync(obj);
    }

    /// <summary>
    /// 删除记录
    /// </summary>
    /// <param name="ids"></param>
    /// <returns></returns>
    public async Task<int> Remove(List<string> ids)
    {
        // Ids with no matching row are skipped. An empty list finds nothing to remove.
        var entites = await Find().Where(t => ids.Contains(t.ModuleButtonId)).ToListAsync();

        return await RemoveAsync(entites);
    }
    /// <summary>
    /// 删除记录
    /// </summary>
    /// <param name="ids"></param>
    /// <returns></returns>
    public async Task<int> RemoveRange(List<string> ids)
    {
        // Uses the same lookup as Remove(List), but hands the result to the base class's
        // RemoveRangeAsync.
        var entites = await Find().Where(t => ids.Contains(t.ModuleButtonId)).ToListAsync();

        return await RemoveRangeAsync(entites);
    }

 


    /// <summary>
    /// 获取分页列表（参数页码与每页大小）
    /// </summary>
    /// <param name="pagination"></param>
    /// <returns></returns>
    public async Task<QueryResult> GetPaginaList(Pagination pagination)
    {
        var iQuery = Find();
        // ConditionJson is read as a JSON object. Each non-empty key adds a substring (Contains)
        // filter, except sortCode, which needs an exact integer match.
        if (!string.IsNullOrEmpty(pagination.ConditionJson) && pagination.ConditionJson != "")
        {
            // Any exception while parsing or reading the filters is caught. The query then goes on
            // with whatever filters were already added.
            try
            {
                var search = pagination.ConditionJson.ToJObject();
                if (search["moduleId"] != null && !string.IsNullOrEmpty(search["moduleId"]!.ToString()))
                {

                    iQuery = iQuery.Where(t => t.ModuleId.Contains(search["moduleId"]!.ToString()));
                }
                if (search["parentId"] != null && !string.IsNullOrEmpty(search["parentId"]!.ToString()))
                {

                    iQuery = iQuery.Where(t => t.ParentId.Contains(search["parentId"]!.ToString()));
                }
                if (search["icon"] != null && !string.IsNullOrEmpty(search["icon"]!.ToString()))
                {

                    iQuery = iQuery.Where(t => t.Icon.Contains(search["icon"]!.ToString()));
                }
                if (search["enCode"] != null && !string.IsNullOrEmpty(search["enCode"]!.ToString()))
                {

                    iQuery = iQuery.Where(t => t.EnCode.Contains(search["enCode"]!.ToString()));
                }
                if (search["fullName"] != null && !string.IsNullOrEmpty(search["fullName"]!.ToString()))
                {

                    iQuery = iQuery.Where(t => t.FullName.Contains(search["fullName"]!.ToString()));
                }
                if (search["actionAddress"] != null && !string.IsNullOrEmpty(search["actionAddress"]!.ToString()))
                {

                    iQuery = iQuery.Where(t => t.ActionAddress.Contains(search["actionAddress"]!.ToString()));
                }



                if (search["sortCode"] != null && !string.IsNullOrEmpty(search["sortCode"]!.ToString()))
                {

                    var sortCode = search["sortCode"]!.GetValue<int>();
                    iQuery = iQuery.Where(t => t.SortCode == sortCode);
                }
            
            }
            catch
            {

            }
        }
        // The count is taken before paging, so it covers every matching row and not just the
        // current page.
        var count =await iQuery.CountAsync();
        // Page is 1-based. With Page=3 and Rows=20, Skip is 40 and Take is 20, which returns rows
        // 41–60. ThenBy on ModuleButtonId keeps the order fixed when sort codes are equal.
        iQuery = iQuery.OrderBy(t => t.SortCode).ThenBy(t => t.ModuleButtonId).Skip((pagination.Page - 1) * pagination.Rows).Take(pagination.Rows);
        QueryResult queryResult = new()
        {
            Count = count,
            Data = await iQuery.ToListAsync()
        };
        return queryResult;
    }

    /// <summary>
    /// 获取分页列表（参数页码与每页大小）
    /// </summary>
    /// <param name="pagination"></param>
    /// <returns></returns>
    public async Task<QueryResult> GetPaginaList(Pagination pagination, string moduleId)
    {
        // Matches ModuleId exactly, unlike the Contains filter in the other overload.
        var query = Find().Where(t => t.ModuleId == moduleId);

        var count =await query.CountAsync();

        // Orders by SortCode only, so rows with equal sort codes have no fixed order between
        // pages.
        query = query.OrderBy(t => t.SortCode).Skip((pagination.Page - 1) * pagination.Rows).Take(pagination.Rows);

        QueryResult queryResult = new()
        {
            Code = 0,
            Count = count,
            Data = await query.ToListAsync()
        };
        return queryResult;
    }

    /// <summary>
    /// 获取角色权限的按钮
    /// </summary>
    /// <param name="moduleId"></param>
    /// <param name="roleId"></param>
    /// <returns></returns>
    public async Task<List<ModuleButtonEntity>> GetAutherButton(string moduleId, string roleId, bool isSystem)
    {
        IDbConnection? connection = DbConnection();

        // System callers get every button of the module through EF, with no authorization check.
        if (isSystem)
        {
            return Find().Where(t => t.ModuleId == moduleId).OrderBy(t => t.SortCode).ToList();
        }

        // Base_Authorize is joined on ItemId. The condition on t2.ObjectId then drops buttons with
        // no authorization row, so only buttons granted to roleId come back, ordered by SortCode.
        StringBuilder strSql = new StringBuilder();
        strSql.AppendLine(" SELECT t1.* ");
        strSql.AppendLine(" FROM  Base_ModuleButton t1 ");
        strSql.AppendLine(" LEFT JOIN Base_Authorize t2 ON t2.ItemId = t1.ModuleButtonId ");
        strSql.AppendLine(" WHERE t1.ModuleId = @ModuleId ");
        strSql.AppendLine(" AND t2.ObjectId = @ObjectId");
        strSql.AppendLine(" ORDER BY t1.SortCode");
        
        // The module and role ids are passed as Dapper parameters rather than written into the SQL
        // text.
        return (await connection.QueryAsync<ModuleButtonEntity>(strSql.ToString(), new { ModuleId = moduleId, ObjectId = roleId })).ToList();

       
    }

 



}
