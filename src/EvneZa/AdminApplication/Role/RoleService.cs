/*
 * Reads and writes Base_Role rows through the BaseEntityService base. Saves insert when RoleId is
 * empty and update otherwise. The list overload stages every item and saves them all with one
 * SaveChangesAsync. The paged list builds optional Contains filters from a JSON condition string,
 * counts the filtered rows and then returns one sorted page.
 */
using EvneZa.AdminApplication.Entity;
using Jalrano;
using Jalrano.Json;
using Jalrano.Models;
using Microsoft.EntityFrameworkCore;

namespace EvneZa.AdminApplication.Role
{
    /// <summary>
    /// 角色
    /// </summary>
    public class RoleService : BaseEntityService<RoleEntity>, IService
    {
        public RoleService(BaseDbContext dbContext) : base(dbContext)
        {
        }

        public async Task<RoleEntity> GetEntity(string keyValue)
        {
            return await Find().FirstOrDefaultAsync(t => t.RoleId == keyValue);
        }

        /// <summary>
        /// 机构下的角色
        /// </summary>
        public async Task<List<RoleEntity>> GetOrganize(string orgId)
        {
            // Matches the organization id exactly and orders by SortCode.
            return await Find().Where(t => t.OrganizeId == orgId).OrderBy(t => t.SortCode).ToListAsync();
        }

        public async Task<int> SaveForm(RoleEntity entity)
        {
            if (string.IsNullOrEmpty(entity.RoleId))
            {
                entity.CreateDate = DateTime.Now;
                entity.ModifyDate = DateTime.Now;
                return await AddAsync(entity);
            }
            else
            {
                entity.ModifyDate = DateTime.Now;
                return await UpdateAsync(entity);
            }
        }

        /// <summary>
        /// Entities are only staged inside the loop. A single SaveChangesAsync at the end writes
        /// them together, and the returned count covers the whole list. An empty list saves nothing
        /// and returns 0.
        /// </summary>
        public async Task<int> SaveForm(List<RoleEntity> list)
        {
            foreach (var item in list)
            {
                if (string.IsNullOrEmpty(item.RoleId))
                {
                    item.CreateDate = DateTime.Now;
                    item.ModifyDate = DateTime.Now;
                    // Calls the context's AddAsync, the same path BaseEntityService.AddAsync uses,
                    // just without saving per item.
                    await _context.AddAsync(item);
                }
                else
                {
                    item.ModifyDate = DateTime.Now;
                    _context.Update(item);
                }
            }
            return await _context.SaveChangesAsync();
        }

        public async Task<int> Remove(string id)
        {
            var entity = await Find().FirstOrDefaultAsync(t => t.RoleId == id);
            // Throws ArgumentNullException when the role does not exist.
            ArgumentNullException.ThrowIfNull(entity, nameof(id));
            return await RemoveAsync(entity);
        }

        public async Task<QueryResult> GetPaginaList(Pagination pagination)
        {
            var iQuery = Find();
            // An empty or null ConditionJson gives an unfiltered listing.
            if (!string.IsNullOrEmpty(pagination.ConditionJson))
            {
                try
                {
                    // Each present, non-empty key adds a substring filter, and all filters combine
                    // with AND. For example {"fullName":"adm"} keeps roles whose FullName contains
                    // "adm".
                    var obj = pagination.ConditionJson.ToJObject();
                    if (!string.IsNullOrEmpty(obj["organizeId"]?.ToString()))
                    {
                        // OrganizeId is matched by substring here, not exactly as in GetOrganize.
                        iQuery = iQuery.Where(t => t.OrganizeId.Contains(obj["organizeId"].ToString()));
                    }
                    if (!string.IsNullOrEmpty(obj["organizeName"]?.ToString()))
                    {
                        iQuery = iQuery.Where(t => t.OrganizeName.Contains(obj["organizeName"].ToString()));
                    }
                    if (!string.IsNullOrEmpty(obj["enCode"]?.ToString()))
                    {
                        iQuery = iQuery.Where(t => t.EnCode.Contains(obj["enCode"].ToString()));
                    }
                    if (!string.IsNullOrEmpty(obj["fullName"]?.ToString()))
                    {
                        iQuery = iQuery.Where(t => t.FullName.Contains(obj["fullName"].ToString()));
                    }
                    if (!string.IsNullOrEmpty(obj["description"]?.ToString()))
                    {
                        iQuery = iQuery.Where(t => t.Description.Contains(obj["description"].ToString()));
                    }
                }
                catch
                {
                }
            }
            // The count is taken before paging, so it is the total number of matching rows, not
            // the size of the page.
            int count = await iQuery.CountAsync();
            // Pages are numbered from 1. With Page 3 and Rows 20, rows 41 to 60 are returned in
            // SortCode order.
            iQuery = iQuery.OrderBy(t => t.SortCode).Skip((pagination.Page - 1) * pagination.Rows).Take(pagination.Rows);
            return new QueryResult { Count = count, Data = await iQuery.ToListAsync() };
        }
    }
}
