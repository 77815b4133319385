/*
 * Reads and writes Base_Organize rows through the BaseEntityService base. SaveForm treats an empty
 * OrganizeId as a new row and sets both create and modify dates, and otherwise only the modify
 * date. Remove loads the row first and throws when the id is unknown.
 */
using EvneZa.AdminApplication.Entity;
using Jalrano;
using Microsoft.EntityFrameworkCore;

namespace EvneZa.AdminApplication.Organize
{
    /// <summary>
    /// 组织机构
    /// </summary>
    public class OrganizeService : BaseEntityService<OrganizeEntity>, IService
    {
        public OrganizeService(BaseDbContext dbContext) : base(dbContext)
        {
        }

        public async Task<OrganizeEntity> GetEntity(string keyValue)
        {
            // Returns null when no row has this id.
            return await Find().FirstOrDefaultAsync(t => t.OrganizeId == keyValue);
        }

        public async Task<int> SaveForm(OrganizeEntity entity)
        {
            // An empty key means insert. The key itself is left for the context to fill.
            if (string.IsNullOrEmpty(entity.OrganizeId))
            {
                entity.CreateDate = DateTime.Now;
                entity.ModifyDate = DateTime.Now;
                return await AddAsync(entity);
            }
            else
            {
                // CreateDate is not touched here, so an update keeps whatever value the incoming
                // entity carries.
                entity.ModifyDate = DateTime.Now;
                return await UpdateAsync(entity);
            }
        }

        public async Task<int> Remove(string id)
        {
            var entity = await Find().FirstOrDefaultAsync(t => t.OrganizeId == id);
            // Throws ArgumentNullException, named after id, when the row does not exist, before
            // anything is removed.
            ArgumentNullException.ThrowIfNull(entity, nameof(id));
            return await RemoveAsync(entity);
        }

        public async Task<List<OrganizeEntity>> GetAll()
        {
            return await Find().OrderBy(t => t.SortCode).ToListAsync();
        }
    }
}
