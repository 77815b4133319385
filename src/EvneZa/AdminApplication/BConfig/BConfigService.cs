/*
 * Reads and writes system parameter rows, each a name and value tagged with a group, through the
 * base service's Find query and its database context. A save sends rows with Id 0 to insert and
 * any other row to update, after SetEntity stamps a creation or modification time. The dictionary
 * save collects its rows into a list and hands them to the batch save. The read helpers return one
 * value, a whole group or chosen names as JSON objects, or a filtered and paged list with its
 * total count.
 */
using EvneZa.AdminApplication.Entity;
using Jalrano;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Text.Json.Nodes;
using Jalrano.Json;
using Jalrano.Models;

namespace EvneZa.AdminApplication.BConfig
{
    /// <summary>
    /// 服务类 : BConfig（系统参数配置表）的服务实现类
    /// </summary>
    public class BConfigService : BaseEntityService<BConfigEntity>, IService
    {
        #region 构造函数和属性

        public BConfigService(BaseDbContext dbContext)
              : base(dbContext)
        {
        }
        #endregion
        #region 获取数据
        /// <summary>  
        /// 获取数据实体
        /// </summary>  
        /// <param name="keyValue">主键</param>  
        /// <returns>数据实体对象</returns> 
        public async Task<BConfigEntity> GetEntityAsync(int keyValue)
        {
            // Returns null when no row has this Id.
            return await Find().FirstOrDefaultAsync(t => t.Id == keyValue);
        }
        public async Task<string> GetValue(string key)
        {
            // Matches on the name alone, across all groups, and gives null when no row matches;
            // when several groups share the name, the query does not fix which row's value comes
            // back.
            return (await Find().Where(t => t.BName == key).FirstOrDefaultAsync())?.BValues;
        }

        #endregion

        #region 提交数据
        /// <summary>
        /// 保存表单（新增、修改）
        /// </summary>
        /// <param name="entity">数据实体对象</param>
        /// <returns>返回受影响的行数</returns>
        public async Task<int> SaveForm(BConfigEntity entity)
        {
            // Id 0 marks a row not yet stored; any other Id is treated as an existing row and
            // updated.
            if (entity.Id == 0)
            {
                SetEntity(entity);
                return await base.AddAsync(entity);
            }
            else
            {
                SetEntity(entity);
                return await base.UpdateAsync(entity);
            }
        }
        /// <summary>
        /// 批量保存
        /// </summary>
        public async Task<int> SaveForm(List<BConfigEntity> entities)
        {
            // Rows are only staged here and then written by one SaveChangesAsync, so the returned
            // count covers the whole batch rather than each row.
            foreach (BConfigEntity entity in entities)
            {
                if (entity.Id == 0)
                {
                    SetEntity(entity);
                    await _context.AddAsync(entity);
                }
                else
                {
                    SetEntity(entity);
                    _context.Update(entity);
                }
            }
            return await _context.SaveChangesAsync();
        }
        /// <summary>
        /// 实体赋值
        /// </summary>
        /// <param name="entity"></param>
        private void SetEntity(BConfigEntity entity)
        {
            // Stamps local time, CreateDate for new rows and ModifyDate for existing ones, and
            // leaves the other date as it is.
            if (entity.Id == 0)
            {
                entity.CreateDate = DateTime.Now;
            }
            else
            {
                entity.ModifyDate = DateTime.Now;
            }
        }
        /// <summary>
        /// Upserts each dictionary pair as a row in group g, matched by group and name, then writes
        /// them all in one batch save.
        /// </summary>
        public async Task<int> SaveFormDictionary(string g, Dictionary<string,string> dic)
        {
            var list = new List<BConfigEntity>();

            foreach (var item in dic)
            {
                // Runs one query per key; a name that exists only in another group does not match,
                // so a new row is made for g.
                var entity = await Find().Where(t => t.BGroup == g && t.BName == item.Key).FirstOrDefaultAsync();
                if (entity == null)
                {
                    // The new entity keeps Id 0, so the batch save inserts it and stamps
                    // CreateDate.
                    entity = new BConfigEntity() { BName = item.Key, BValues = item.Value, BGroup = g };
                    list.Add(entity);
                }
                else
                {
                    entity.BName = item.Key;
                    entity.BValues = item.Value;
                    entity.BGroup = g;
                    list.Add(entity);
                }
            }

            return await SaveForm(list);
        }
        #endregion

        #region 删除数据
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="id">参数id</param>
        /// <returns>返回受影响的行数</returns>
        public async Task<int> Remove(int id)
        {
            var entity = await Find().FirstOrDefaultAsync(t => t.Id == id);
            // A missing row throws ArgumentNullException naming id rather than returning 0.
            ArgumentNullException.ThrowIfNull(entity, nameof(id));
            return await base.RemoveAsync(entity);
        }
        public async Task<int> Remove(List<int> ids)
        {
            var entitys = await Find().Where(t => ids.Contains(t.Id)).ToListAsync();
            // When no Id matches, including for an empty list, 0 is returned without calling the
            // base removal.
            if (entitys.Count == 0)
            {
                return 0;
            }
            return await base.RemoveRangeAsync(entitys);
        }
        #endregion
        public async Task<JsonObject> FindGroup(string g)
        {
            // Maps name to value for group g, so rows (title, Demo) and (lang, en) give
            // {"title":"Demo","lang":"en"}; JsonObject.Add throws if two rows in the group share a
            // name.
            var entitys = await Find().AsNoTracking().Where(t => t.BGroup == g).ToListAsync();

            var jo = new JsonObject();
            foreach (var item in entitys)
            {
                jo.Add(item.BName, item.BValues);
            }
            return jo;
        }
        #region 列表页面

        /// <summary>  
        /// 获取列表，分页使用  
        /// </summary>  
        /// <param name="pagination">分页对象</param>
        public async Task<QueryResult> GetPaginaList(Pagination pagination)
        {
            var iQuery = Find();
            if (!string.IsNullOrEmpty(pagination.ConditionJson) && pagination.ConditionJson != "")
            {
                // Each non-empty condition key adds a Contains filter on its field; an exception
                // while reading the conditions is swallowed, which keeps the filters already added
                // and skips the rest.
                try
                {
                    var co = pagination.ConditionJson.ToJObject();
                    if (co["bName"] != null && !string.IsNullOrEmpty(co["bName"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.BName.Contains(co["bName"].ToString()));
                    }
                    if (co["bValues"] != null && !string.IsNullOrEmpty(co["bValues"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.BValues.Contains(co["bValues"].ToString()));
                    }
                    if (co["bMark"] != null && !string.IsNullOrEmpty(co["bMark"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.BMark.Contains(co["bMark"].ToString()));
                    }
                    if (co["bGroup"] != null && !string.IsNullOrEmpty(co["bGroup"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.BGroup.Contains(co["bGroup"].ToString()));
                    }
                    if (co["createUser"] != null && !string.IsNullOrEmpty(co["createUser"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.CreateUser.Contains(co["createUser"].ToString()));
                    }
                    if (co["modifyUser"] != null && !string.IsNullOrEmpty(co["modifyUser"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.ModifyUser.Contains(co["modifyUser"].ToString()));
                    }
                    if (co["enabled"] != null && !string.IsNullOrEmpty(co["enabled"].ToString()))
                    {
                        iQuery = iQuery.Where(t => t.Enabled.Contains(co["enabled"].ToString()));
                    }
                }
                catch
                {

                }
            }
            // Counts the filtered rows before paging, so Count is the full total and not the size
            // of one page.
            var count = await iQuery.CountAsync();
            // Ordering by Sort, then Id, keeps page borders stable; Page is 1-based, so Page 3
            // with Rows 20 skips 40 rows and takes 20.
            iQuery = iQuery.OrderBy(t => t.Sort).ThenBy(t => t.Id).Skip((pagination.Page - 1) * pagination.Rows).Take(pagination.Rows);
            var data = new QueryResult();
            data.Count = count;
            data.Data = await iQuery.ToListAsync();
            return data;
        }

        #endregion
        public async Task<JsonNode> FindComEntity(List<string> list)
        {
            
            // Loads only rows whose name is in the list; a name with no row is simply absent from
            // the result.
            var entitys = await Find().AsNoTracking().Where(t => list.Contains(t.BName)).ToListAsync();

            var jo = new JsonObject();
            foreach (var item in entitys)
            {
                // val is 0 when the value is not an integer; only enableCallBack is written as
                // that number, so "1" gives 1 and "yes" gives 0, while every other name keeps its
                // string.
                int.TryParse(item.BValues, out int val);
                if (item.BName == "enableCallBack")
                {
                    jo.Add(item.BName, val);
                }
                else
                {
                    jo.Add(item.BName, item.BValues);
                }
            }
            return jo;
        }

    }
}
