/*
 * An Entity Framework Core context exposing thirteen admin tables, such as organizations, roles,
 * users, modules, data items, authorizations and logs, as DbSet properties.
 */
using EvneZa.AdminApplication.Entity;
using Jalrano;
using Microsoft.EntityFrameworkCore;

namespace EvneZa.AdminApplication
{
	public class BaseDbContext : AppDbContext<BaseDbContext>
	{
		/// <summary>
		/// Provider and connection string arrive in the options, which Startup builds from
		/// configuration and registers per scope.
		/// </summary>
		public BaseDbContext(DbContextOptions<BaseDbContext> options):base(options)
		{
		}
		public DbSet<OrganizeEntity> OrganizeEntity { get; set; }
		public DbSet<RoleEntity> RoleEntity { get; set; }
		public DbSet<BaseUserEntity> BaseUserEntity { get; set; }
		public DbSet<ModuleEntity> ModuleEntity { get; set; }
		public DbSet<ModuleButtonEntity> ModuleButtonEntity { get; set; }
		public DbSet<UserRelationEntity> UserRelationEntity { get; set; }
		public DbSet<DataItemEntity> DataItemEntity { get; set; }
		public DbSet<DataItemDetailEntity> DataItemDetailEntity { get; set; }
		public DbSet<AuthorizeEntity> AuthorizeEntity { get; set; }
		public DbSet<BConfigEntity> BConfigEntity { get; set; }
		public DbSet<AppClientEntity> AppClientEntity { get; set; }
		public DbSet<AppLogEntity> AppLogEntity { get; set; }
		public DbSet<OperationLogEntity> OperationLogEntity { get; set; }
	}
}
