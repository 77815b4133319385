using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Text.Json;
using EvneZa.AdminApplication.Account;
using EvneZa.AdminApplication.Entity;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Admin.Tests;

/// <summary>
/// The program's own start, against the MariaDB database that db/setup.sh loads.
/// </summary>
public class AppFixture : WebApplicationFactory<Program>
{
    public const string Admin = "admin";
    public const string AdminPassword = "admin123";

    public static string NewName(string prefix) => prefix + Guid.NewGuid().ToString("N")[..8];

    public async Task<JsonElement> Call(HttpClient client, HttpMethod method, string url, object body = null)
    {
        var request = new HttpRequestMessage(method, "admin/" + url);
        if (body != null)
        {
            request.Content = JsonContent.Create(body);
        }
        var response = await client.SendAsync(request);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<JsonElement>();
    }

    public async Task<string> Login(string account, string password)
    {
        var client = CreateClient();
        var result = await Call(client, HttpMethod.Post, "Account/Login", new { fullName = account, password });
        var data = result.GetProperty("data");
        return data.ValueKind == JsonValueKind.Null ? null : data.GetProperty("accessToken").GetString();
    }

    public HttpClient Client(string token)
    {
        var client = CreateClient();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        return client;
    }

    /// <summary>
    /// A scope of the program's container, signed in as userId when one is given.
    /// </summary>
    public IServiceScope Scope(string userId = null)
    {
        var scope = Services.CreateScope();
        scope.ServiceProvider.GetRequiredService<IHttpContextAccessor>().HttpContext = new DefaultHttpContext
        {
            User = new ClaimsPrincipal(userId == null ? new ClaimsIdentity() : new ClaimsIdentity(new[] { new Claim(AccountService.UserIdClaim, userId) }, "test")),
        };
        return scope;
    }

    /// <summary>
    /// Adds a user through BaseUserService with the given role; the password is stored as the program stores it.
    /// </summary>
    public async Task<BaseUserEntity> AddUser(IServiceScope scope, string roleId, string password = "pw")
    {
        var user = new BaseUserEntity { Account = NewName("u"), Password = password, OrganizeId = "org-root", RoleId = roleId, EnabledMark = 1 };
        await scope.ServiceProvider.GetRequiredService<EvneZa.AdminApplication.Application.UserApplication>().UserSaveForm(user);
        return user;
    }
}

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture>
{
}
