/*
 * Looks up Base_AppClient rows by AppKey through the BaseEntityService base.
 */
using EvneZa.AdminApplication.Entity;
using Jalrano;
using Microsoft.EntityFrameworkCore;

namespace EvneZa.AdminApplication.Service.AppClient
{
    /// <summary>
    /// 接入的客户端应用
    /// </summary>
    public class AppClientService : BaseEntityService<AppClientEntity>, IService
    {
        public AppClientService(BaseDbContext dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// 按 AppKey 取客户端，没有时为 null
        /// </summary>
        public async Task<AppClientEntity> GetKey(string appKey)
        {
            // Reads without tracking and takes the first match, so the caller gets a detached
            // copy.
            return await Find().AsNoTracking().FirstOrDefaultAsync(t => t.AppKey == appKey);
        }
    }
}
