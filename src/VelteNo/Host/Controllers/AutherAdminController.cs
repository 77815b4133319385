/*
 * Admin base controller that requires authorization, keeping the inherited admin route.
 */
using Microsoft.AspNetCore.Authorization;

namespace VelteNo.Host.Controllers
{
	[Authorize]
	public class AutherAdminController : BaseAdminController
	{
		/// <summary>
		/// 需要授权后才能使用的ApiController
		/// </summary>
		public AutherAdminController()
		{
		}
	}
}
