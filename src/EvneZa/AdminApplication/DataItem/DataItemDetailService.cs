/*
 * Provides create, update, delete and query operations for dictionary item detail records on top
 * of the inherited entity service and an Entity Framework Core context. Single-record writes go
 * through the base AddAsync/UpdateAsync helpers, while the list overload of SaveForm stages every
 * change on the context and commits them together. GetPaginaList turns a JSON condition string
 * into chained Where filters, counts the matches and then returns one ordered page.
 * GetDataItemList joins details to their parent dictionary item so callers can fetch details by
 * the parent's code.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using System.Threading.Tasks;
using System.Collections.Generic;
using System.Text.Json.Nodes;

using Microsoft.EntityFrameworkCore;

using Jalrano;
using Jalrano.Models;
using EvneZa.AdminApplication.Entity;


namespace EvneZa.AdminApplication.DataItem
{
    /// <summary>
    /// 字典数据项明细服务类
    /// </summary>
    public class DataItemDetailService : BaseEntityService<DataItemDetailEntity>, IService
    {
        //******************************************************************************************
        //* 注意：若继初始化时，需要调用构造函数
        //******************************************************************************************

        private readonly BaseDbContext dbContext = null;
    
        /// <summary>
        /// 初始化数据库DbContext上下文
        /// </summary>
        /// <param name="dbContext"></param>
        public DataItemDetailService(BaseDbContext dbContext) : base(dbContext)
        {
            // Keeps its own reference to the context because GetDataItemList needs the
            // DataItemEntity set for its join; the base class receives the same instance.
            this.dbContext = dbContext;
        }

        #region 提交数据

        /// <summary>
        /// 根据ID获取数据
        /// </summary>
        /// <param name="keyValue">数据唯一Id</param>
        /// <returns></returns>
        public async Task<DataItemDetailEntity> GetEntity(string keyValue)
        {
            // Returns null when no detail has this id.
            return await Find().FirstOrDefaultAsync(t => t.ItemDetailId == keyValue);
        }

        /// <summary>
        /// 存储数据，有创建和修改的区别
        /// </summary>
        public async Task<int> SaveForm(DataItemDetailEntity entity)
        {
            // A null or empty ItemDetailId is treated as a new record; any other value is treated
            // as an update of an existing row.
            if (string.IsNullOrEmpty(entity.ItemDetailId))
            {
                entity.CreateDate = DateTime.Now;
                entity.ModifyDate = DateTime.Now;
                return await base.AddAsync(entity);
            }
            else
            {
                // On update only ModifyDate is refreshed, so CreateDate stays whatever the
                // caller's entity carries.
                entity.ModifyDate = DateTime.Now;
                return await base.UpdateAsync(entity);
            }
        }

        /// <summary>
        /// 存储数据，有创建和修改的区别
        /// </summary>
        /// <param name="list">数据列表</param>
        /// <returns></returns>
        public async Task<int> SaveForm(List<DataItemDetailEntity> list)
        {
            // Each item is only staged here; nothing reaches the database until the single
            // SaveChangesAsync below, so the whole list is written in one save. New items get only
            // CreateDate, unlike the single-entity overload, which also sets ModifyDate.
            foreach (var item in list)
            {
                //创建
                if (string.IsNullOrEmpty(item.ItemDetailId))
                {
                    item.CreateDate = DateTime.Now;
                    await _context.AddAsync(item);
                }
                else
                {
                    item.ModifyDate = DateTime.Now;
                    // Update marks the entity and its properties as modified, so every column is
                    // written back, not just changed ones.
                    _context.Update(item);
                }
            }

            // Returns the number of rows EF Core reports as written for all staged adds and
            // updates.
            return await _context.SaveChangesAsync();
        }

        /// <summary>
        /// 删除数据项
        /// </summary>
        /// <param name="id">主键Id</param>
        /// <returns></returns>
        public async Task<int> Remove(string id)
        {
            var entity = await Find().FirstOrDefaultAsync(t => t.ItemDetailId == id);
            // Fails with an ArgumentNullException named after id when no record matches, instead
            // of removing nothing.
            ArgumentNullException.ThrowIfNull(entity, nameof(id));
            return await RemoveAsync(entity);
        }

        /// <summary>
        /// 删除数据项集合
        /// </summary>
        /// <param name="ids">主键Id集合</param>
        [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
        public async Task<int> Remove(List<string> ids)
        {
            // ids.Contains is translated into an IN filter; ids with no matching record are simply
            // absent from the result.
            var list = await Find().Where(t => ids.Contains(t.ItemDetailId)).ToListAsync();
            // ToListAsync returns a list rather than null, so an unmatched id set reaches
            // RemoveAsync as an empty list.
            list = list ?? throw new ArgumentNullException(nameof(ids));

            return await RemoveAsync(list);
        }

        #endregion

        #region 获取数据

        /// <summary>
        /// 根据分页实体，获取列队列表
        /// </summary>
        /// <param name="pagination">分页实体</param>
        /// <returns></returns>
        public async Task<QueryResult> GetPaginaList(Pagination pagination)
        {
            //Lam表达式构造
            var iQuery = Find();

            //数据查询与筛选
            if (!string.IsNullOrEmpty(pagination.ConditionJson) && pagination.ConditionJson != "")
                try
                {
                    // Filters are added one at a time, so if parsing or a later field throws, the
                    // catch below swallows it and the query keeps only the filters already applied
                    // before the failure.
                    var queryJson = Jalrano.Json.JsonExtend.ToJObject(pagination.ConditionJson);

                    // Text fields use Contains, which means substring matching: an itemId of "ab"
                    // also selects "cab" and "abc".
                    if (queryJson["itemId"] != null && !string.IsNullOrEmpty(queryJson["itemId"].ToString()))
                        iQuery = iQuery.Where(t => t.ItemId.Contains(queryJson["itemId"].ToString()));
                    
                    if (queryJson["parentId"] != null && !string.IsNullOrEmpty(queryJson["parentId"].ToString()))
                        iQuery = iQuery.Where(t => t.ParentId.Contains(queryJson["parentId"].ToString()));
                    
                    if (queryJson["itemCode"] != null && !string.IsNullOrEmpty(queryJson["itemCode"].ToString()))
                        iQuery = iQuery.Where(t => t.ItemCode.Contains(queryJson["itemCode"].ToString()));
                    
                    if (queryJson["itemName"] != null && !string.IsNullOrEmpty(queryJson["itemName"].ToString()))
                        iQuery = iQuery.Where(t => t.ItemName.Contains(queryJson["itemName"].ToString()));
                    
                    if (queryJson["itemValue"] != null && !string.IsNullOrEmpty(queryJson["itemValue"].ToString()))
                        iQuery = iQuery.Where(t => t.ItemValue.Contains(queryJson["itemValue"].ToString()));
                    
                    if (queryJson["quickQuery"] != null && !string.IsNullOrEmpty(queryJson["quickQuery"].ToString()))
                        iQuery = iQuery.Where(t => t.QuickQuery.Contains(queryJson["quickQuery"].ToString()));
                    
                    if (queryJson["simpleSpelling"] != null && !string.IsNullOrEmpty(queryJson["simpleSpelling"].ToString()))
                        iQuery = iQuery.Where(t => t.SimpleSpelling.Contains(queryJson["simpleSpelling"].ToString()));
                    
                    if (queryJson["isDefault"] != null && !string.IsNullOrEmpty(queryJson["isDefault"].ToString()))
                    {
                        // The value must convert to an int; a value that does not throws, the
                        // catch stops further filtering, and this filter and every later one are
                        // skipped.
                        var isDefault = queryJson["isDefault"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.IsDefault == isDefault);
                    }
                    
                    if (queryJson["sortCode"] != null && !string.IsNullOrEmpty(queryJson["sortCode"].ToString()))
                    {
                        var sortCode = queryJson["sortCode"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.SortCode == sortCode);
                    }
                    
                    if (queryJson["deleteMark"] != null && !string.IsNullOrEmpty(queryJson["deleteMark"].ToString()))
                    {
                        var deleteMark = queryJson["deleteMark"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.DeleteMark == deleteMark);
                    }
                    
                    if (queryJson["enabledMark"] != null && !string.IsNullOrEmpty(queryJson["enabledMark"].ToString()))
                    {
                        var enabledMark = queryJson["enabledMark"].GetValue<int>();
                        iQuery = iQuery.Where(t => t.EnabledMark == enabledMark);
                    }
                    
                    if (queryJson["description"] != null && !string.IsNullOrEmpty(queryJson["description"].ToString()))
                        iQuery = iQuery.Where(t => t.Description.Contains(queryJson["description"].ToString()));
                    
                    if (queryJson["createUserId"] != null && !string.IsNullOrEmpty(queryJson["createUserId"].ToString()))
                        iQuery = iQuery.Where(t => t.CreateUserId.Contains(queryJson["createUserId"].ToString()));
                    
                    if (queryJson["createUserName"] != null && !string.IsNullOrEmpty(queryJson["createUserName"].ToString()))
                        iQuery = iQuery.Where(t => t.CreateUserName.Contains(queryJson["createUserName"].ToString()));
                    
                    if (queryJson["modifyUserId"] != null && !string.IsNullOrEmpty(queryJson["modifyUserId"].ToString()))
                        iQuery = iQuery.Where(t => t.ModifyUserId.Contains(queryJson["modifyUserId"].ToString()));
                    
                    if (queryJson["modifyUserName"] != null && !string.IsNullOrEmpty(queryJson["modifyUserName"].ToString()))
                        iQuery = iQuery.Where(t => t.ModifyUserName.Contains(queryJson["modifyUserName"].ToString()));
                }
                catch
                {
                    // ignored
                }

            // Counted before ordering and paging so Count reports all matching rows, not just the
            // current page.
            var count = await iQuery.CountAsync();
            // Ordering by SortCode, then ItemDetailId, gives rows with equal SortCode a fixed
            // order so pages do not overlap. With Page 3 and Rows 20 it skips 40 rows and returns
            // rows 41 to 60.
            iQuery = iQuery.OrderBy(t => t.SortCode).ThenBy(t => t.ItemDetailId).Skip((pagination.Page - 1) * pagination.Rows)
                .Take(pagination.Rows);

            // Data holds at most Rows entities, while Count can be larger.
            return new QueryResult
            {
                Count = count,
                Data = await iQuery.ToListAsync()
            };
        }

        /// <summary>
        /// 获取字典项数据列表
        /// </summary>
        /// <param name="enCode">字典项编码</param>
        /// <returns></returns>
        public async Task<List<DataItemDetailEntity>> GetDataItemList(string enCode)
        {
            // Inner join on ItemId keeps only details whose parent item has code enCode,
            // EnabledMark 1 and DeleteMark 0; the details' own enabled and delete flags are not
            // checked. AsNoTracking means the returned entities are not tracked, so changing them
            // saves nothing unless they are attached again.
            var list = await Find()
                .AsNoTracking()
                .Join(dbContext.DataItemEntity, dd => dd.ItemId, d => d.ItemId, (dd, d) => new
                {
                    d,
                    dd
                })
                .Where(t => t.d.ItemCode == enCode && t.d.EnabledMark == 1 && t.d.DeleteMark == 0)
                .OrderBy(s => s.dd.SortCode)
                .Select(s => s.dd)
                .ToListAsync();

            // An unknown or disabled code yields an empty list, not null.
            return list;
        }
        #endregion
    }
}
