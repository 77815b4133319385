/*
 * Handles user records: lookup by UserId, enable toggling, insert-or-update saves, removals and a
 * filtered, paged list. Reads start from the inherited Find query. Single saves and removals go
 * through the inherited async helpers, while the batch save stages work on the shared context and
 * commits once. The paged list also looks up organization and role names through OrganizeService
 * and RoleService.
 */
using EvneZa.AdminApplication.Entity;
using EvneZa.AdminApplication.Organize;
using EvneZa.AdminApplication.Role;
using Jalrano;
using Jalrano.Json;
using Jalrano.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace EvneZa.AdminApplication.User
{
	public class BaseUserService : BaseEntityService<BaseUserEntity>, IService
	{
		private readonly OrganizeService organizeService;
		private readonly RoleService roleService;

		public BaseUserService(BaseDbContext dbContext, OrganizeService organizeService, RoleService roleService) : base(dbContext)
		{
			this.organizeService = organizeService;
			this.roleService = roleService;
		}
		/// <summary>
		/// Returns null when no user has the given UserId.
		/// </summary>
		public async Task<BaseUserEntity> GetEntity(string keyValue)
		{
			return await Find().Where(t => t.UserId == keyValue).FirstOrDefaultAsync();
		}

		public async Task<int> Enabled(string keyValue)
		{
			var obj = await Find().Where(t => t.UserId == keyValue).FirstOrDefaultAsync();
			ArgumentNullException.ThrowIfNull(obj, "keyValue");
			// A value of 1 becomes 0 and any other value becomes 1; the result is then written by
			// SaveForm.
			obj.EnabledMark = obj.EnabledMark == 1 ? 0 : 1;
			return await SaveForm(obj);
		}
		public async Task<int> SaveForm(BaseUserEntity entity)
		{
			// A null or empty UserId means a new user: both dates get the current time and ISystem
			// is set to 0 before insert, while existing users only get a new ModifyDate.
			if (string.IsNullOrEmpty(entity.UserId))
			{
				entity.CreateDate = DateTime.Now;
				entity.ModifyDate = DateTime.Now;
				entity.ISystem=0;
				return await AddAsync(entity);
			}
			else
			{
				entity.ModifyDate = DateTime.Now;
				return await UpdateAsync(entity);
			}
		}
		public async Task<int> SaveForm(List<BaseUserEntity> list)
		{
			// Same new-or-existing rule as the single save, but new items get only CreateDate; one
			// SaveChangesAsync commits everything and returns the number of entries written.
			foreach (var item in list) {
				if (string.IsNullOrEmpty(item.UserId))
				{
					item.CreateDate = DateTime.Now;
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
			var entity = await Find().Where(t => t.UserId == id).FirstOrDefaultAsync();
			ArgumentNullException.ThrowIfNull(entity, "id");
			return await RemoveAsync(entity);
		}

		public async Task<int> Remove(List<string> ids)
		{
			// Ids that match no user are ignored, and an empty id list removes nothing.
			var list = await Find().Where(t => ids.Contains(t.UserId)).ToListAsync();
			return await RemoveAsync(list);
		}
		/// <summary>
		/// 密码重设
		/// </summary>
		public async Task<int> RevisePassword(string keyValue)
		{
			var userEntity = await Find().Where(t => t.UserId == keyValue).FirstOrDefaultAsync();
			userEntity.UserId = keyValue;
			return await SaveForm(userEntity);
		}

		/// <summary>
		/// 根据分页对象查询分页数据
		/// </summary>
		public async Task<QueryResult> GetPaginaList(Pagination pagination)
		{
			var iquery = Find();
			// Each of encode, account, password, secretkey and realName that is present and
			// non-empty adds a Contains filter, so several keys combine as AND.
			if (!string.IsNullOrEmpty(pagination.ConditionJson)&& pagination.ConditionJson!="") {
				try
				{
					// Any parse or read error is swallowed by the empty catch, keeping filters
					// already added.
					JsonNode jNode =JsonExtend.ToJObject(pagination.ConditionJson);
					if (jNode["encode"] != null)
					{
						if (!string.IsNullOrEmpty(jNode["encode"]?.ToString()))
						{
							iquery = iquery.Where(t => t.EnCode.Contains(jNode["encode"].ToString()));
						}
					}
					if (jNode["account"] != null)
					{
						if (!string.IsNullOrEmpty(jNode["account"].ToString()))
						{
							iquery = iquery.Where(t => t.Account.Contains(jNode["account"].ToString()));
						}
					}
					if (jNode["password"] != null)
					{
						if (!string.IsNullOrEmpty(jNode["password"].ToString()))
						{
							iquery = iquery.Where(t => t.Password.Contains(jNode["password"].ToString()));
						}
					}
					if (jNode["secretkey"] != null)
					{
						if (!string.IsNullOrEmpty(jNode["secretkey"].ToString()))
						{
							iquery = iquery.Where(t => t.Secretkey.Contains(jNode["secretkey"].ToString()));
						}
					}

					if (jNode["realName"] != null)
					{
						if (!string.IsNullOrEmpty(jNode["realName"].ToString()))
						{
							iquery = iquery.Where(t => t.RealName.Contains(jNode["realName"].ToString()));
						}
					}
				}
				catch { }
			}
			// Both lookup tables are loaded once in full and matched in memory for each user.
			var organize =await organizeService.Find().ToListAsync();
			var role = await roleService.Find().ToListAsync();
			foreach (var item in iquery.ToList())
			{
				item.OrganizeName = organize.FirstOrDefault(o => o.OrganizeId == item.OrganizeId)?.FullName;
				item.RoleName = role.FirstOrDefault(o => o.RoleId == item.RoleId)?.FullName;
			}
			// Counted before paging, so the total covers all filtered rows.
			var qc = iquery.Count();
			// Example: Page 3 with Rows 20 skips the 40 newest rows and takes the next 20.
			iquery = iquery.OrderByDescending(t=>t.CreateDate).Skip((pagination.Page - 1) * pagination.Rows).Take(pagination.Rows);
			var result = new QueryResult();
			result.Count = qc;
			result.Data = await iquery.ToListAsync();
			return result;
		}
	}
}
