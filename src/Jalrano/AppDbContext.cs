/*
 * An EF Core context base that fills an empty single string primary key with a new GUID string
 * when an entity is added through AddAsync.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace Jalrano
{
    /// <summary>
    /// 数据上下文基类：新增的行若字符串主键为空，则生成 GUID 作为主键
    /// </summary>
    public abstract class AppDbContext<T> : DbContext where T : DbContext
    {
        protected AppDbContext(DbContextOptions<T> options) : base(options)
        {
        }

        public override ValueTask<EntityEntry<TEntity>> AddAsync<TEntity>(TEntity entity, CancellationToken cancellationToken = default)
        {
            // Looks up the entity's primary key in the model. Types not in the model give null and
            // are passed on unchanged.
            var key = Model.FindEntityType(typeof(TEntity))?.FindPrimaryKey();
            // Only a key made of exactly one string property qualifies. Composite keys and int or
            // other keys are left to EF.
            if (key != null && key.Properties.Count == 1 && key.Properties[0].ClrType == typeof(string))
            {
                var property = key.Properties[0].PropertyInfo;
                // A key that is already set is kept. For example, a new RoleEntity with RoleId
                // null gets a value like "3f2a…-…" before EF starts tracking it.
                if (string.IsNullOrEmpty(property.GetValue(entity) as string))
                {
                    property.SetValue(entity, Guid.NewGuid().ToString());
                }
            }
            return base.AddAsync(entity, cancellationToken);
        }
    }
}
