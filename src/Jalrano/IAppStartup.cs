using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrano
{
    /// <summary>
    /// 模块启动：向容器注册模块自己的服务
    /// </summary>
    public interface IAppStartup
    {
        void ConfigureServices(IServiceCollection services, IConfiguration configuration);
    }
}
