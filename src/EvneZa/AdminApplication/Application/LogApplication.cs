/*
 * Serves paged application log queries by passing the pagination settings straight to
 * AppLogService and returning its QueryResult unchanged.
 */
using EvneZa.AdminApplication.AppLog;
using Jalrano;
using Jalrano.Models;

namespace EvneZa.AdminApplication.Application;

public class LogApplication : IService
{
    private readonly AppLogService appLogService;

    public LogApplication(AppLogService appLogService)
    {
        this.appLogService = appLogService;
    }

    public async Task<QueryResult> GetPaginaList(Pagination pagination)
    {
        return await appLogService.GetPaginaList(pagination);
    }
}
