/*
 * Provides create, update, delete and paged search over application log entities, built on the
 * inherited entity-service helpers. SaveForm chooses between insert and update by the Id value.
 * The single Remove throws when no row matches, while the list Remove returns 0. GetPaginaList
 * turns optional JSON conditions into AND-combined filters, counts the matches, then returns one
 * page with the newest entries first.
 */
using EvneZa.AdminApplication.Entity;
using EvneZa.AdminApplication.Extensions;
using Jalrano;
using Jalrano.Json;
using Jalrano.Models;
using Microsoft.EntityFrameworkCore;

namespace EvneZa.AdminApplication.AppLog
{
	public class AppLogService: BaseEntityService<AppLogEntity>, IService
	{
		public AppLogService(BaseDbContext dbContext):base(dbContext)
		{
		}
		public async Task<AppLogEntity> GetEntity(int keyValue)
		{
			return await Find().Where(t =>  t.Id == keyValue).FirstOrDefaultAsync();
		}
		public async Task<int> SaveForm(AppLogEntity entity)
		{
			// An Id of 0 marks an entity that has not been stored yet, so it is inserted; any
			// other Id is sent as an update.
			if(entity.Id==0)
			{
				return await AddAsync(entity);
			}
			else
			{
				return await UpdateAsync(entity);
			}
		}

		public async Task<int> Remove(int id)
		{
            var entity =await Find().FirstOrDefaultAsync(t => t.Id == id);
			// A missing row raises ArgumentNullException with parameter name "id" rather than
			// returning 0.
			ArgumentNullException.ThrowIfNull(entity, nameof(id));
			return await RemoveAsync(entity);
		}
		public async Task<int> Remove(List<int> ids)
		{
			var data =await Find().Where(t => ids.Contains(t.Id)).ToListAsync();
			// Returns 0 without calling RemoveRangeAsync when nothing matches, which includes an
			// empty id list.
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
                var queryParam = pagination.ConditionJson.ToJObject();
                // Each filter is added only when its key is present and non-empty. The text
                // filters match substrings, and all chosen filters combine with AND.
                if (queryParam["application"] != null && !string.IsNullOrEmpty(queryParam["application"].ToString()))
                {
                    iQuery = iQuery.Where(t => t.Application.Contains(queryParam["application"]!.ToString()));
                }
                if (queryParam["key"] != null && !string.IsNullOrEmpty(queryParam["key"].ToString()))
                {
                    iQuery = iQuery.Where(t => t.Message.Contains(queryParam["key"]!.ToString()));
                }
                if (queryParam["logger"] != null && !string.IsNullOrEmpty(queryParam["logger"].ToString()))
                {
                    iQuery = iQuery.Where(t => t.Logger.Contains(queryParam["logger"]!.ToString()));
                }                
                if (queryParam["logged"] != null && !string.IsNullOrEmpty(queryParam["logged"].ToString()))
                {
                    var dateData = queryParam["logged"].GetDate();
                    var SDate = dateData.StartDate;
                    // Moves the end bound to the last second of the end day, so an EndDate at
                    // midnight becomes 23:59:59 and entries from the whole end day are included.
                    var EDate = dateData.EndDate.AddDays(1).AddSeconds(-1);
                    iQuery = iQuery.Where(t => t.Logged >= SDate && t.Logged <= EDate);
                }
            }
			// The count is taken before paging, so Count is the total number of matches and not
			// the page size. Paging then skips (Page - 1) * Rows rows: Page 3 with Rows 20 skips
			// 40 rows and takes 20.
			int count = await iQuery.CountAsync();
			///排序                     
			iQuery = iQuery.OrderByDescending(t => t.Logged).Skip((pagination.Page - 1) * pagination.Rows).Take(pagination.Rows);
			var pagedata = new QueryResult
			{
				Count = count,
				Data = await iQuery.ToListAsync(),
			};
			return pagedata;
		}
	}
}
