using EvneZa.AdminApplication.Extensions;

namespace EvneZa.Core.Model
{
    /// <summary>
    /// 登录令牌
    /// </summary>
    public class UserTokenModel : JWTToken
    {
    }
}
