/*
 * Admin API base that routes each derived controller under admin/ plus its name.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace VelteNo.Host.Controllers
{
	/// <summary>
	/// Admin接口基类
	/// </summary>
	[ApiController]
	[Route("admin/[Controller]")]
	public class BaseAdminController:ControllerBase
	{
		public BaseAdminController()
		{
		}
	}
}
