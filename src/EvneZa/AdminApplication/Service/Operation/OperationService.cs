/*
 * Exposes only the inherited entity-service operations for operation log entities and adds nothing
 * else.
 */
using EvneZa.AdminApplication.Entity;
using Jalrano;
using Jalrano.Models;

namespace EvneZa.AdminApplication.Service.Operation
{
    public class OperationService : BaseEntityService<OperationLogEntity>, IService
    {
        public OperationService(BaseDbContext context) : base(context)
        {
        }
    }
}
