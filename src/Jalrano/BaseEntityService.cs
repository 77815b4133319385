/*
 * The base for entity services over one DbContext. It exposes the entity set for queries, plus the
 * context and its connection. Each write method stages one change and calls SaveChangesAsync at
 * once, returning the number of affected rows.
 */
using System.Data;
using Microsoft.EntityFrameworkCore;

namespace Jalrano
{
    /// <summary>
    /// 实体服务基类：查询与增删改，每次写入都保存并返回受影响的行数
    /// </summary>
    public class BaseEntityService<T> where T : class
    {
        protected readonly DbContext _context;

        public BaseEntityService(DbContext context)
        {
            _context = context;
        }

        public IQueryable<T> Find()
        {
            // Returns the set as a composable query. Nothing runs until the caller enumerates it,
            // counts it or awaits a terminal call.
            return _context.Set<T>();
        }

        public DbContext Context()
        {
            return _context;
        }

        public IDbConnection DbConnection()
        {
            return _context.Database.GetDbConnection();
        }

        public async Task<int> AddAsync(T entity)
        {
            await _context.AddAsync(entity);
            // Saving here writes any other pending changes on the shared context too, and those
            // count in the returned number.
            return await _context.SaveChangesAsync();
        }

        public async Task<int> UpdateAsync(T entity)
        {
            // Update marks every property of the entity as modified, so values missing on the
            // incoming object overwrite the stored ones.
            _context.Update(entity);
            return await _context.SaveChangesAsync();
        }

        public async Task<int> RemoveAsync(T entity)
        {
            _context.Remove(entity);
            return await _context.SaveChangesAsync();
        }

        /// <summary>
        /// The same as RemoveRangeAsync. The list is deleted with one save.
        /// </summary>
        public async Task<int> RemoveAsync(List<T> list)
        {
            return await RemoveRangeAsync(list);
        }

        public async Task<int> RemoveRangeAsync(List<T> list)
        {
            _context.RemoveRange(list);
            return await _context.SaveChangesAsync();
        }
    }
}
