/*
 * Handles login, logout and who the current user is. Login checks the account and password, stores
 * a new session id in the memory cache and issues a signed JWT that carries the user id and that
 * session id. IsSessionValid compares a token's session id with the cached one, so a logout or a
 * newer login makes older tokens fail. GetCurrent reads the user id claim from the current request
 * and builds a UserModel, which the instance keeps in a field and reuses.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using EvneZa.AdminApplication.Account.Model;
using EvneZa.AdminApplication.Extensions;
using EvneZa.AdminApplication.Organize;
using EvneZa.AdminApplication.Role;
using EvneZa.AdminApplication.User;
using EvneZa.Core.Model;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;

namespace EvneZa.AdminApplication.Account
{
    /// <summary>
    /// 登录用户：令牌中带用户 Id 与会话 Id，会话保存在内存缓存中，退出即失效
    /// </summary>
    public class AccountService : IAccountService
    {
        /// <summary>
        /// Claim type for the user id. Login writes it, and Logout and GetCurrent read it back from
        /// HttpContext.User.
        /// </summary>
        public const string UserIdClaim = "uid";
        /// <summary>
        /// Claim type for the session id. Its value must equal the cached entry for IsSessionValid
        /// to pass.
        /// </summary>
        public const string SessionIdClaim = "sid";

        private readonly BaseUserService userService;
        private readonly OrganizeService organizeService;
        private readonly RoleService roleService;
        private readonly IMemoryCache cache;
        private readonly IConfiguration configuration;
        private readonly IHttpContextAccessor httpContextAccessor;
        /// <summary>
        /// UserModel built by GetCurrent, kept for the life of this service instance so later calls
        /// skip the database.
        /// </summary>
        private UserModel current;

        public AccountService(BaseUserService userService, OrganizeService organizeService, RoleService roleService, IMemoryCache cache, IConfiguration configuration, IHttpContextAccessor httpContextAccessor)
        {
            this.userService = userService;
            this.organizeService = organizeService;
            this.roleService = roleService;
            this.cache = cache;
            this.configuration = configuration;
            this.httpContextAccessor = httpContextAccessor;
        }

        /// <summary>
        /// Waits synchronously on GetCurrent. A null result is not kept, so each later read queries
        /// again until a user is found.
        /// </summary>
        public UserModel Current => current ??= GetCurrent().GetAwaiter().GetResult();

        /// <summary>
        /// False when there is no current user or when ISystem is null or any value other than 1.
        /// </summary>
        public bool IsSystem => Current?.ISystem == 1;

        public async Task<UserTokenModel> Login(string UserName, string Password)
        {
            // Looks the user up by Account without tracking, because the row is only read.
            var user = await userService.Find().AsNoTracking().FirstOrDefaultAsync(t => t.Account == UserName);
            // An unknown account, a disabled user (EnabledMark not 1) and a wrong password all
            // give the same null result. The password check encrypts the supplied text with the
            // user's own Secretkey and compares the result with the stored value.
            if (user == null || user.EnabledMark != 1 || CryptoUnit.Encrypt(Password, user.Secretkey) != user.Password)
            {
                return null;
            }
            // The "N" format gives 32 hex digits with no hyphens.
            var sessionId = Guid.NewGuid().ToString("N");
            // Falls back to 120 minutes when Jwt:ExpireMinutes is not set. With a setting of 30,
            // the token and the cache entry both end 30 minutes after login.
            var expires = DateTime.Now.AddMinutes(configuration.GetValue("Jwt:ExpireMinutes", 120));
            // Replaces any earlier session for this user. A token from a previous login still
            // carries the old sid, so IsSessionValid rejects it, and only one session per user
            // stays live.
            cache.Set(SessionKey(user.UserId), sessionId, expires);
            var token = new JwtSecurityToken(
                configuration["Jwt:Issuer"],
                configuration["Jwt:Audience"],
                new[] { new Claim(UserIdClaim, user.UserId), new Claim(SessionIdClaim, sessionId) },
                expires: expires,
                signingCredentials: new SigningCredentials(SigningKey(configuration), SecurityAlgorithms.HmacSha256));
            // Expires is in Unix seconds. DateTimeOffset takes the local offset of the local
            // DateTime, so the number is the same instant as the token expiry.
            return new UserTokenModel
            {
                AccessToken = new JwtSecurityTokenHandler().WriteToken(token),
                Expires = new DateTimeOffset(expires).ToUnixTimeSeconds(),
            };
        }

        public void Logout()
        {
            // Null when there is no HttpContext or no uid claim. In that case nothing is removed.
            var userId = httpContextAccessor.HttpContext?.User.FindFirst(UserIdClaim)?.Value;
            if (userId != null)
            {
                cache.Remove(SessionKey(userId));
            }
        }

        public bool IsSessionValid(string userId, string sessionId)
        {
            // False when the entry is missing, has expired or holds a different session id.
            return cache.TryGetValue(SessionKey(userId), out string stored) && stored == sessionId;
        }

        public async Task<UserModel> GetCurrent()
        {
            if (current != null)
            {
                return current;
            }
            // A missing claim skips the database and gives null.
            var userId = httpContextAccessor.HttpContext?.User.FindFirst(UserIdClaim)?.Value;
            var user = userId == null ? null : await userService.GetEntity(userId);
            if (user == null)
            {
                return null;
            }
            // OrganizeName and RoleName stay null when the organize or role lookup finds no row.
            current = new UserModel
            {
                UserId = user.UserId,
                Account = user.Account,
                NickName = user.NickName,
                HeadIcon = user.HeadIcon,
                Gender = user.Gender,
                RealName = user.RealName,
                OrganizeId = user.OrganizeId,
                OrganizeName = (await organizeService.GetEntity(user.OrganizeId))?.FullName,
                RoleId = user.RoleId,
                RoleName = (await roleService.GetEntity(user.RoleId))?.FullName,
                ISystem = user.ISystem,
            };
            return current;
        }

        /// <summary>
        /// 令牌签名密钥，取自配置 Jwt:Key
        /// </summary>
        public static SymmetricSecurityKey SigningKey(IConfiguration configuration)
        {
            // Login signs with these bytes, so any validation must build its key from the same
            // setting. A missing Jwt:Key throws, because Encoding.GetBytes rejects null.
            return new SymmetricSecurityKey(Encoding.UTF8.GetBytes(configuration["Jwt:Key"]));
        }

        private static string SessionKey(string userId)
        {
            // The prefix keeps session entries apart from other entries in the shared cache. For
            // example, user "a1" is stored under "session:a1".
            return "session:" + userId;
        }
    }
}
