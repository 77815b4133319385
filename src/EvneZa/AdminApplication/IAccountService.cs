using EvneZa.AdminApplication.Account.Model;
using EvneZa.AdminApplication.Entity;
using EvneZa.Core;
using EvneZa.Core.Model;
using Jalrano;
using System.Threading.Tasks;

namespace EvneZa.AdminApplication
{
    /// <summary>
    /// 登录用户
    /// </summary>
    public interface IAccountService : IService
    {
        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="UserName"></param>
        /// <param name="Password"></param>
        /// <returns></returns>
        Task<UserTokenModel> Login(string UserName, string Password);
        /// <summary>
        /// 退出
        /// </summary>
        void Logout();
        /// <summary>
        /// 验证用户信息是否失效
        /// </summary>
        /// <param name="userId">用户</param>
        /// <param name="sessionId">当前会话Id</param>
        /// <returns>资料信息</returns>
        bool IsSessionValid(string userId, string sessionId);
        /// <summary>
        /// 获取当前用户
        /// </summary>
        /// <returns>当前用户</returns>
        Task<UserModel> GetCurrent();
        /// <summary>
        /// 当前用户
        /// </summary>
        UserModel Current { get; }
        /// <summary>
        /// 是系统
        /// </summary>
        bool IsSystem { get; }
    }
}
