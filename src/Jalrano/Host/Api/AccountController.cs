/*
 * Exposes login and logout over HTTP. The POST handler passes the posted name and password to
 * IAccountService.Login and puts the token in Data. The GET handler asks the service to drop the
 * caller's session.
 */
using EvneZa.AdminApplication;
using EvneZa.AdminApplication.Model;
using Microsoft.AspNetCore.Mvc;
using VelteNo.Host.Controllers;

namespace Jalrano.Host.Api
{
    /// <summary>
    /// 账户登录
    /// </summary>
    public class AccountController : BaseAdminController
    {
        /// <summary>
        /// 账户服务.
        /// </summary>
        private readonly IAccountService _accountService;

        /// <summary>
        /// 构造接口.
        /// </summary>
        public AccountController(IAccountService accountService)
        {
            _accountService = accountService;
        }

        #region 获取数据

        /// <summary>
        /// 登录
        /// </summary>
        /// <returns></returns>
        [HttpPost("Login")]
        public async Task<ResultValue> Login(LoginViewModel model)
        {
            ResultValue result = ResultValue.Current;
            // FullName from the form is used as the account name. Data is null when the account,
            // enabled flag or password check fails.
            result.Data = await _accountService.Login(model.FullName, model.Password);
            return result;
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        /// <returns></returns>
        [HttpGet("Logout")]
        public ResultValue Logout()
        {
             // Works from the request's uid claim. Without it nothing is removed, and the same
             // result comes back either way.
             _accountService.Logout();
            return ResultValue.Current;
        }

        #endregion
    }
}
