/*
 * Registers the memory cache and BaseDbContext, choosing the database provider from the DBType
 * connection string and connecting with DefaultConnection. Only mysql and mssql are accepted, in
 * any letter case because the value is lowercased first; any other value throws during service
 * setup.
 */
using Jalrano;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;

namespace EvneZa.AdminApplication
{
	public class Startup : IAppStartup
	{
		public void ConfigureServices(IServiceCollection services, IConfiguration configuration)
		{
			services.AddMemoryCache();

			var dbtype = configuration.GetConnectionString("DBType");
			// A missing DBType entry fails here, before the ToLower call is reached.
			ArgumentNullException.ThrowIfNull(dbtype, "dbtype");
			dbtype = dbtype.ToLower();
			var constr = configuration.GetConnectionString("DefaultConnection");
			if (dbtype == "mysql")
			{
				services.AddDbContext<BaseDbContext>(options =>
				{
					// The server version is fixed, so MySQL SQL is generated for 5.7.18.
					options.UseMySql(constr, new MySqlServerVersion(new Version(5, 7, 18)));
				}
				, ServiceLifetime.Scoped
				, ServiceLifetime.Scoped);
			}
			else if (dbtype == "mssql")
			{
				services.AddDbContext<BaseDbContext>(options =>
				{
					options.EnableSensitiveDataLogging(true);
					options.UseSqlServer(constr);
				}
				, ServiceLifetime.Scoped
				, ServiceLifetime.Scoped);

			}
			else
			{
				throw new Exception(dbtype + " DB type not supported");
			}
		}
	}
}
