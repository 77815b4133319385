/*
 * Manages authorization records that link an object id to an item id, with single and batch saves,
 * deletes and filtered paging. It also has a Dapper SQL check for whether any authorization points
 * at a module under a URL path. Insert or update is chosen by whether AuthorizeId is empty. The
 * batch save stages every item on the shared context and writes them with one SaveChangesAsync
 * call. Paging reads optional JSON conditions and ignores any that fail to parse or convert.
 */
using EvneZa.AdminApplication.Authorize.Model;
using EvneZa.AdminApplication.Entity;
using Jalrano;
using Jalrano.Json;
using Jalrano.Models;
using Dapper;
using Microsoft.EntityFrameworkCore;
using System.Data;
namespace EvneZa.AdminApplication.Authorize
{
    public class AuthorizeService : BaseEntityService<AuthorizeEntity>, IService
    {
        public AuthorizeService(BaseDbContext dbContext) : base(dbContext)
        {
        }

        public async Task<AuthorizeEntity> GetEntity(string keyValue)
        {
            return await Find().FirstOrDefaultAsync(t => t.AuthorizeId == keyValue);
        }

        public async Task<int> SaveForm(AuthorizeEntity entity)
        {
            // A null or empty AuthorizeId means a new record, which is inserted; any other value
            // is updated.
            if (string.IsNullOrEmpty(entity.AuthorizeId))
            {
                return await AddAsync(entity);
            }
            else
            {
                return await UpdateAsync(entity);
            }
        }

        /// <summary>
        /// 批量设置权限
        /// </summary>
        /// <param name="list">权限集合</param>
        /// <returns>影响行数</returns>
        public async Task<int> SaveForm(List<AuthorizeEntity> list)
        {
            // Items are only staged on the shared context in this loop. Nothing is written until
            // the single SaveChangesAsync call, which returns the total rows written across the
            // list, or 0 for an empty list.
            foreach (var g in list)
            {
                if (string.IsNullOrEmpty(g.AuthorizeId))
                {
                    // Only new rows get CreateDate stamped here. Updated rows keep whatever
                    // CreateDate the caller supplied, because Update marks the whole entity as
                    // modified.
                    g.CreateDate = DateTime.Now;
                    await base._context.AddAsync(g);
                }
                else
                {
                    base._context.Update(g);
                }
            }
            return await base._context.SaveChangesAsync();
        }

        public async Task<int> Remove(string id)
        {
            var entity = await Find().FirstOrDefaultAsync(t => t.AuthorizeId == id);
            // Throws ArgumentNullException named "id" when no record has this AuthorizeId.
            ArgumentNullException.ThrowIfNull(entity,nameof(id));
            return await RemoveAsync(entity);
        }
        public async Task<int> Remove(List<string> ids)
        {
            var data = await Find().Where(t => ids.Contains(t.AuthorizeId)).ToListAsync();
            // No matching ids, including an empty list, returns 0 without deleting anything.
            if (data.Count == 0)
            {
                return 0;
            }
            return await RemoveRangeAsync(data);
        }

        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public async Task<QueryResult> GetPaginaList(Pagination pagination)
        {
            var iQuery = Find();

            if (!string.IsNullOrEmpty(pagination.ConditionJson) && pagination.ConditionJson != "")
            {
                // Any exception is swallowed, for example a "category" of "abc" failing
                // GetValue<int>. Filters added before the failure stay on the query, later ones
                // are skipped, and the query still runs.
                try
                {
                    var queryParam = pagination.ConditionJson.ToJObject();
                    if (queryParam["category"] != null && !string.IsNullOrEmpty(queryParam["category"].ToString()))
                    {
                        // Category, itemType and sortCode must match exactly as integers. The
                        // string conditions match substrings.
                        var category = queryParam["category"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.Category == category);
                    }
                    if (queryParam["objectId"] != null && !string.IsNullOrEmpty(queryParam["objectId"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.ObjectId.Contains(queryParam["objectId"].ToString()));
                    }
                    if (queryParam["itemType"] != null && !string.IsNullOrEmpty(queryParam["itemType"].ToString()))
                    {
                        var itemType = queryParam["itemType"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.ItemType == itemType);
                    }
                    if (queryParam["itemId"] != null && !string.IsNullOrEmpty(queryParam["itemId"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.ItemId.Contains(queryParam["itemId"].ToString()));
                    }
                    if (queryParam["sortCode"] != null && !string.IsNullOrEmpty(queryParam["sortCode"].ToString()))
                    {
                        var sortCode = queryParam["sortCode"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.SortCode == sortCode);
                    }
                    if (queryParam["createUserId"] != null && !string.IsNullOrEmpty(queryParam["createUserId"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.CreateUserId.Contains(queryParam["createUserId"].ToString()));
                    }
                    if (queryParam["createUserName"] != null && !string.IsNullOrEmpty(queryParam["createUserName"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.CreateUserName.Contains(queryParam["createUserName"].ToString()));
                    }
                }
                catch
                {

                }              
            }
            // The count is taken before paging so it reflects all matches. Ordering by SortCode
            // and then AuthorizeId gives a fixed order, so Skip and Take return the same rows for
            // a given page.
            int count = await iQuery.CountAsync();
            iQuery = iQuery.OrderBy(t => t.SortCode).ThenBy(t => t.AuthorizeId).Skip((pagination.Page - 1) * pagination.Rows).Take(pagination.Rows);
            var pagedata = new QueryResult
            {
                Count = count,
                Data = await iQuery.ToListAsync(),
            };
            return pagedata;
        }


        /// <summary>
        /// 判断权限路径下是否存在被授权的数据
        /// </summary>
        /// <param name="firstPath"></param>
        /// <returns></returns>
        public async Task<bool> CheckExists(string firstPath)
        {
            // The trailing % is appended to the bound parameter, so firstPath is matched as a
            // UrlAddress prefix: "/system" matches "/system/user". Any % or _ inside firstPath
            // also acts as a LIKE wildcard.
            string sql = "select count(1) from Base_Authorize where ObjectId  in (select ModuleId from Base_Module where 1=1 and UrlAddress like @path)";
            // The query returns a single count. The result is true when at least one authorization
            // row has an ObjectId equal to a module whose UrlAddress matches the prefix.
            var exists = await DbConnection().QueryFirstOrDefaultAsync<int>(sql, new { path = firstPath + "%" }) > 0;
            return exists;
        }
    }
}
