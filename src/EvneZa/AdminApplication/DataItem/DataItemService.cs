/*
 * Reads, saves, deletes and pages data dictionary rows (DataItemEntity) through the base entity
 * service and its EF Core context. A row counts as new when its ItemId is null or empty; the
 * single-item save goes through the base class's AddAsync or UpdateAsync. The list save instead
 * stages every item on the shared _context and commits them all with one SaveChangesAsync. Deletes
 * first load the matching rows by ItemId. GetPaginaList builds one IQueryable from optional JSON
 * filters, counts it, then orders and slices it into a page.
 */
using EvneZa.AdminApplication.DataItem.Model;
using Jalrano;
using Jalrano.Json;
using Jalrano.Models;
using Dapper;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EvneZa.AdminApplication.Entity;

namespace EvneZa.AdminApplication.DataItem;

/// <summary>
/// 数据字典
/// </summary>
public class DataItemService(BaseDbContext dbContext)
    : BaseEntityService<DataItemEntity>(dbContext)
    , IService
{
    /// <summary>
    /// 获取对象
    /// </summary>
    /// <param name="keyValue"></param>
    /// <returns></returns>
    public async Task<DataItemEntity> GetEntity(string keyValue)
    {
        // Returns null when no row has this ItemId, because FirstOrDefaultAsync yields the default
        // instead of throwing.
        return await Find().Where(t => t.ItemId == keyValue).FirstOrDefaultAsync();
    }

    /// <summary>
    /// 保存表单（新增、修改）
    /// </summary>
    /// <param name="entity">实体</param>
    /// <returns></returns>
    public async Task<int> SaveForm(DataItemEntity entity)
    {
        // A null or empty ItemId selects the insert path, which stamps both CreateDate and
        // ModifyDate with local time. Any other value is treated as an existing row and only
        // ModifyDate changes, so CreateDate is left as the caller supplied it.
        if (string.IsNullOrEmpty(entity.ItemId))
        {
            entity.CreateDate = DateTime.Now;
            entity.ModifyDate = DateTime.Now;
            return await AddAsync(entity);
        }
        else
        {
            entity.ModifyDate = DateTime.Now;
            // The returned int comes straight from the base class's UpdateAsync.
            return await UpdateAsync(entity);
        }
    }

    /// <summary>
    /// 保存表单（新增、修改）
    /// </summary>  
    /// <param name="list">实体</param>
    /// <returns></returns>
    public async Task<int> SaveForm(List<DataItemEntity> list)
    {
        // Items are only staged on the context here, and nothing reaches the database until
        // SaveChangesAsync below. A list mixing new and existing rows is therefore committed in
        // one call. For an empty list, SaveChangesAsync writes nothing and returns 0.
        foreach (var item in list)
        {
            if (string.IsNullOrEmpty(item.ItemId))
            {
                item.CreateDate = DateTime.Now;
                item.ModifyDate = DateTime.Now;
                // The context's AddAsync begins tracking the item in the Added state.
                await _context.AddAsync(item);
            }
            else
            {
                item.ModifyDate = DateTime.Now;
                // Update attaches the item and marks it Modified, so all of its properties are
                // written, not only changed ones.
                _context.Update(item);
            }
        }

        // EF Core reports the number of state entries written, so with three new and two changed
        // items the result is 5.
        return await _context.SaveChangesAsync();
    }

    /// <summary>
    /// 删除
    /// </summary>
    /// <param name="id"></param>
    public async Task<int> Remove(string id)
    {
        DataItemEntity entity = await Find().Where(t => t.ItemId == id).FirstOrDefaultAsync();
        // An unknown id throws ArgumentNullException naming the parameter "id" before any delete
        // is attempted.
        ArgumentNullException.ThrowIfNull(entity, nameof(id));

        return await RemoveAsync(entity);
    }

    /// <summary>
    /// 删除
    /// </summary>
    /// <param name="ids"></param>
    public async Task<int> Remove(List<string> ids)
    {
        // Contains over the id list becomes an SQL IN filter, so ids with no matching row are
        // simply left out of the result.
        var entity = await Find().Where(t => ids.Contains(t.ItemId)).ToListAsync();
        ArgumentNullException.ThrowIfNull(entity, nameof(ids));

        return await RemoveAsync(entity);
    }

    /// <summary>  
    /// 获取分页列表  
    /// </summary>  
    /// <param name="pagination"></param>  
    /// <returns></returns>  
    public async Task<QueryResult> GetPaginaList(Pagination pagination)
    {
        // Find() starts an unexecuted query; each filter below composes onto it, and everything
        // runs as SQL only at CountAsync and ToListAsync.
        IQueryable<DataItemEntity> iQuery = Find();

        // ConditionJson is read as a JSON object, and each known key whose value is present and
        // non-empty adds one AND filter. Text keys match substrings and integer keys match
        // exactly. For example, {"itemName":"sex","enabledMark":1} keeps rows whose ItemName
        // contains "sex" and whose EnabledMark equals 1.
        if (!string.IsNullOrEmpty(pagination.ConditionJson) && pagination.ConditionJson != "")
        {
            // Any exception while parsing or converting a value is swallowed. Filters added before
            // the failing key stay applied and the remaining keys are skipped, so the query still
            // runs.
            try
            {
                var queryJson = pagination.ConditionJson.ToJObject();
                if (queryJson["parentId"] is not null && !string.IsNullOrEmpty(queryJson["parentId"]?.ToString()))
                {
                    // Contains performs a substring match rather than equality, so a parentId of
                    // "12" also matches a ParentId of "123".
                    iQuery = iQuery.Where(t => t.ParentId.Contains(queryJson["parentId"]!.ToString()!));
                }
                if (queryJson["itemCode"] is not null && !string.IsNullOrEmpty(queryJson["itemCode"]?.ToString()))
                {
                    iQuery = iQuery.Where(t => t.ItemCode.Contains(queryJson["itemCode"]!.ToString()!));
                }
                if (queryJson["itemName"] is not null && !string.IsNullOrEmpty(queryJson["itemName"]?.ToString()))
                {
                    iQuery = iQuery.Where(t => t.ItemName.Contains(queryJson["itemName"]!.ToString()!));
                }
                if (queryJson["isTree"] is not null && !string.IsNullOrEmpty(queryJson["isTree"]?.ToString()))
                {
                    // The number is read once into a local, so the query gets a plain value rather
                    // than a JSON lookup inside the expression.
                    var isTree = queryJson["isTree"]!.GetValue<int>();
                    iQuery = iQuery.Where(t => t.IsTree == isTree);
                }
                if (queryJson["isNav"] is not null && !string.IsNullOrEmpty(queryJson["isNav"]?.ToString()))
                {
                    var isNav = queryJson["isNav"]!.GetValue<int>();
                    iQuery = iQuery.Where(t => t.IsNav == isNav);
                }
                if (queryJson["sortCode"] is not null && !string.IsNullOrEmpty(queryJson["sortCode"]?.ToString()))
                {
                    var sortCode = queryJson["sortCode"]!.GetValue<int>();
                    iQuery = iQuery.Where(t => t.SortCode == sortCode);
                }
                if (queryJson["deleteMark"] is not null && !string.IsNullOrEmpty(queryJson["deleteMark"]?.ToString()))
                {
                    var deleteMark = queryJson["deleteMark"]!.GetValue<int>();
                    iQuery = iQuery.Where(t => t.DeleteMark == deleteMark);
                }
                if (queryJson["enabledMark"] is not null && !string.IsNullOrEmpty(queryJson["enabledMark"]?.ToString()))
                {
                    var enabledMark = queryJson["enabledMark"]!.GetValue<int>();
                    iQuery = iQuery.Where(t => t.EnabledMark == enabledMark);
                }
                if (queryJson["description"] is not null && !string.IsNullOrEmpty(queryJson["description"]?.ToString()))
                {
                    // Description is filtered the same way as the other text keys, by substring.
                    iQuery = iQuery.Where(t => t.Description.Contains(queryJson["description"]!.ToString()!));
                }
                if (queryJson["createUserId"] is not null && !string.IsNullOrEmpty(queryJson["createUserId"]?.ToString()))
                {
                    iQuery = iQuery.Where(t => t.CreateUserId.Contains(queryJson["createUserId"]!.ToString()!));
                }
                if (queryJson["createUserName"] is not null && !string.IsNullOrEmpty(queryJson["createUserName"]?.ToString()))
                {
                    iQuery = iQuery.Where(t => t.CreateUserName.Contains(queryJson["createUserName"]!.ToString()!));
                }
                if (queryJson["modifyUserId"] is not null && !string.IsNullOrEmpty(queryJson["modifyUserId"]?.ToString()))
                {
                    iQuery = iQuery.Where(t => t.ModifyUserId.Contains(queryJson["modifyUserId"]!.ToString()!));
                }
                if (queryJson["modifyUserName"] is not null && !string.IsNullOrEmpty(queryJson["modifyUserName"]?.ToString()))
                {
                    iQuery = iQuery.Where(t => t.ModifyUserName.Contains(queryJson["modifyUserName"]!.ToString()!));
                }
            }
            catch
            {

            }
        }

        // The count is taken before ordering and paging, so Count is the total number of matches
        // across all pages.
        int totalCount = await iQuery.CountAsync();
        // Page is 1-based: Page 3 with Rows 20 skips 40 rows and takes the next 20, in SortCode order.
        iQuery = iQuery.OrderBy(t => t.SortCode).ThenBy(t => t.ItemId).Skip((pagination.Page - 1) * pagination.Rows).Take(pagination.Rows);
        // Data holds only the rows of the requested page, while Count reports the full match
        // total.
        return new QueryResult { Count = totalCount, Data = await iQuery.ToListAsync() };
    }
}
