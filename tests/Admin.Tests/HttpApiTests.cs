using System.Net;
using System.Text.Json;
using EvneZa.AdminApplication.Application;
using EvneZa.AdminApplication.Entity;
using EvneZa.AdminApplication.ModuleButton;
using EvneZa.AdminApplication.Organize;
using EvneZa.AdminApplication.Role;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Admin.Tests;

/// <summary>
/// The HTTP routes of the started program.
/// </summary>
[Collection("app")]
public class HttpApiTests(AppFixture app)
{
    private static readonly HttpMethod Get = HttpMethod.Get, Post = HttpMethod.Post, Delete = HttpMethod.Delete;

    [Fact]
    public async Task SignedInSystemUserReadsModuleList()
    {
        var token = await app.Login(AppFixture.Admin, AppFixture.AdminPassword);
        var result = await app.Call(app.Client(token), Get, "Module/List");
        Assert.Equal(200, result.GetProperty("code").GetInt32());
        Assert.Equal(JsonValueKind.Array, result.GetProperty("data").ValueKind);
    }

    [Fact]
    public async Task SignInUseTokenAndSignOut()
    {
        var token = await app.Login(AppFixture.Admin, AppFixture.AdminPassword);
        var client = app.Client(token);
        var tree = await app.Call(client, Post, "Permission/GetOrganizeTreeJson");
        Assert.Contains("org-root", tree.GetProperty("data").GetString());

        await app.Call(client, Get, "Account/Logout");
        var after = await client.PostAsync("admin/Permission/GetOrganizeTreeJson", null);
        Assert.Equal(HttpStatusCode.InternalServerError, after.StatusCode);
    }

    [Fact]
    public async Task SignInRefusesWrongPasswordAndDisabledUser()
    {
        Assert.Null(await app.Login(AppFixture.Admin, "wrong"));
        Assert.Null(await app.Login("nobody-" + Guid.NewGuid(), "x"));

        using var scope = app.Scope();
        var user = await app.AddUser(scope, "role-admin", "secret");
        Assert.NotNull(await app.Login(user.Account, "secret"));
        await app.Call(app.CreateClient(), Get, "User/Enabled/" + user.UserId);
        Assert.Null(await app.Login(user.Account, "secret"));
    }

    [Fact]
    public async Task ModulesSaveEditEnableMenuAndDelete()
    {
        var client = app.CreateClient();
        var code = AppFixture.NewName("m");
        await app.Call(client, Post, "Module/SaveForm", new { moduleId = "", parentId = "0", enCode = code, fullName = "root", sortCode = 1, enabledMark = 1 });
        var modules = (await app.Call(client, Get, "Module/List")).GetProperty("data").EnumerateArray().ToList();
        var rootId = modules.Single(m => m.GetProperty("enCode").GetString() == code).GetProperty("moduleId").GetString();
        for (int i = 1; i <= 2; i++)
        {
            await app.Call(client, Post, "Module/SaveForm", new { parentId = rootId, enCode = code + i, fullName = "child" + i, sortCode = i + 1, enabledMark = 1 });
        }
        var children = (await app.Call(client, Get, "Module/List")).GetProperty("data").EnumerateArray()
            .Where(m => m.GetProperty("parentId").GetString() == rootId).Select(m => m.GetProperty("moduleId").GetString()).ToList();
        Assert.Equal(2, children.Count);

        await app.Call(client, Post, "Module/SaveForm", new { moduleId = children[0], parentId = rootId, enCode = code + 1, fullName = "renamed", sortCode = 2, enabledMark = 1 });
        Assert.Equal("renamed", (await app.Call(client, Get, "Module/" + children[0])).GetProperty("data").GetProperty("fullName").GetString());

        await app.Call(client, Get, "Module/Enabled/" + children[0]);
        Assert.Equal(0, (await app.Call(client, Get, "Module/" + children[0])).GetProperty("data").GetProperty("enabledMark").GetInt32());
        var routes = (await app.Call(client, Get, "Module/RoutesList")).GetProperty("data").EnumerateArray().Select(m => m.GetProperty("moduleId").GetString()).ToList();
        Assert.DoesNotContain(children[0], routes);
        Assert.Contains(children[1], routes);

        var menu = (await app.Call(client, Get, "Module/GetMenuData")).GetProperty("data").EnumerateArray().Single(m => m.GetProperty("id").GetString() == rootId);
        Assert.Equal(2, menu.GetProperty("menus").GetArrayLength());

        var removed = await app.Call(client, Delete, "Module/" + rootId);
        Assert.Equal(200, removed.GetProperty("code").GetInt32());
        Assert.Equal(JsonValueKind.Null, (await app.Call(client, Get, "Module/" + children[1])).GetProperty("data").ValueKind);
        Assert.Equal(HttpStatusCode.InternalServerError, (await client.DeleteAsync("admin/Module/" + Guid.NewGuid())).StatusCode);
    }

    [Fact]
    public async Task OrganisationRenameReachesItsRolesAndRolesPage()
    {
        var client = app.CreateClient();
        var code = AppFixture.NewName("o");
        await app.Call(client, Post, "Organize/SaveForm", new { organizeId = "", parentId = "org-root", enCode = code, fullName = "unit", sortCode = 5 });
        var org = (await app.Call(client, Get, "Organize/List")).GetProperty("data").EnumerateArray().Single(o => o.GetProperty("enCode").GetString() == code);
        var orgId = org.GetProperty("organizeId").GetString();
        Assert.Equal("unit", (await app.Call(client, Get, "Organize/" + orgId)).GetProperty("data").GetProperty("fullName").GetString());
        for (int i = 1; i <= 2; i++)
        {
            await app.Call(client, Post, "Role/SaveForm", new { organizeId = orgId, organizeName = "unit", fullName = "role" + i, sortCode = i });
        }
        await app.Call(client, Post, "Organize/SaveForm", new { organizeId = orgId, parentId = "org-root", enCode = code, fullName = "renamed", sortCode = 5 });

        var roles = (await app.Call(client, Get, "Role/RolebyOrgId/" + orgId)).GetProperty("data").EnumerateArray().ToList();
        Assert.Equal(new[] { "role1", "role2" }, roles.Select(r => r.GetProperty("fullName").GetString()));
        Assert.All(roles, r => Assert.Equal("renamed", r.GetProperty("organizeName").GetString()));

        var page = (await app.Call(client, Post, "Role/PaginaList", new { page = 2, rows = 1, conditionJson = JsonSerializer.Serialize(new { organizeId = orgId }) })).GetProperty("data");
        Assert.Equal(2, page.GetProperty("count").GetInt32());
        Assert.Equal("role2", page.GetProperty("data")[0].GetProperty("fullName").GetString());

        var roleId = roles[0].GetProperty("roleId").GetString();
        Assert.Equal("role1", (await app.Call(client, Get, "Role/" + roleId)).GetProperty("data").GetProperty("fullName").GetString());
        Assert.Contains(roleId, (await app.Call(client, Get, "Role/List")).GetRawText());
        foreach (var role in roles)
        {
            Assert.Equal(1, (await app.Call(client, Delete, "Role/" + role.GetProperty("roleId").GetString())).GetProperty("data").GetInt32());
        }
        Assert.Equal(1, (await app.Call(client, Delete, "Organize/" + orgId)).GetProperty("data").GetInt32());
        Assert.Equal(HttpStatusCode.InternalServerError, (await client.DeleteAsync("admin/Organize/" + orgId)).StatusCode);
    }

    [Fact]
    public async Task UsersSaveListEditAndDelete()
    {
        var client = app.CreateClient();
        var accounts = new[] { AppFixture.NewName("a"), AppFixture.NewName("b") };
        foreach (var account in accounts)
        {
            var saved = await app.Call(client, Post, "User/SaveForm", new { account, password = "first", organizeId = "org-root", roleId = "role-admin", enabledMark = 1 });
            Assert.Equal(200, saved.GetProperty("code").GetInt32());
        }
        Assert.NotNull(await app.Login(accounts[0], "first"));

        var page = (await app.Call(client, Post, "User/PaginaList", new { page = 1, rows = 100 })).GetProperty("data").GetProperty("data").EnumerateArray()
            .Where(u => accounts.Contains(u.GetProperty("account").GetString())).ToList();
        Assert.Equal(2, page.Count);
        Assert.All(page, u => Assert.Equal("总部", u.GetProperty("organizeName").GetString()));
        Assert.All(page, u => Assert.Equal("系统管理员", u.GetProperty("roleName").GetString()));
        var userId = page.Single(u => u.GetProperty("account").GetString() == accounts[0]).GetProperty("userId").GetString();
        Assert.Contains(userId, (await app.Call(client, Get, "User/List")).GetRawText());

        await app.Call(client, Post, "User/SaveForm", new { userId, account = accounts[0], password = "ignored", realName = "edited", organizeId = "org-root", roleId = "role-admin", enabledMark = 1 });
        Assert.Equal("edited", (await app.Call(client, Get, "User/" + userId)).GetProperty("data").GetProperty("realName").GetString());
        Assert.NotNull(await app.Login(accounts[0], "first"));

        await app.Call(client, Post, "User/resetPassword", new { id = userId, passWord = "reset" });
        Assert.NotNull(await app.Login(accounts[0], "reset"));

        Assert.Equal(1, (await app.Call(client, Delete, "User/" + userId)).GetProperty("data").GetInt32());
        Assert.Null(await app.Login(accounts[0], "reset"));
    }

    [Fact]
    public async Task ModifyPasswordChecksOldAndRepeatedPassword()
    {
        var client = app.CreateClient();
        using var scope = app.Scope();
        var user = await app.AddUser(scope, "role-admin", "old");

        var wrongOld = await app.Call(client, Post, "User/modifyPassword", new { userId = user.UserId, oldPassWord = "bad", newPassWord1 = "n", newPassWord2 = "n" });
        Assert.Equal("修改失败", wrongOld.GetProperty("msg").GetString());
        Assert.Equal("原密码错误", wrongOld.GetProperty("data").GetString());
        var mismatch = await app.Call(client, Post, "User/modifyPassword", new { userId = user.UserId, oldPassWord = "old", newPassWord1 = "n1", newPassWord2 = "n2" });
        Assert.Equal("修改失败", mismatch.GetProperty("msg").GetString());
        Assert.Null(await app.Login(user.Account, "n1"));

        var ok = await app.Call(client, Post, "User/modifyPassword", new { userId = user.UserId, oldPassWord = "old", newPassWord1 = "new", newPassWord2 = "new" });
        Assert.Equal("修改成功", ok.GetProperty("msg").GetString());
        Assert.NotNull(await app.Login(user.Account, "new"));
        Assert.Null(await app.Login(user.Account, "old"));
    }

    [Fact]
    public async Task RoleGrantsSaveAndShowInButtonTree()
    {
        var token = await app.Login(AppFixture.Admin, AppFixture.AdminPassword);
        var client = app.Client(token);
        using var scope = app.Scope();
        var modules = scope.ServiceProvider.GetRequiredService<EvneZa.AdminApplication.Module.ModuleService>();
        var root = new ModuleEntity { ParentId = "0", FullName = "r", EnabledMark = 1 };
        await modules.SaveForm(root);
        var leaf = new ModuleEntity { ParentId = root.ModuleId, FullName = "l", EnabledMark = 1 };
        await modules.SaveForm(leaf);
        var button = new ModuleButtonEntity { ModuleId = leaf.ModuleId, FullName = "add" };
        await scope.ServiceProvider.GetRequiredService<ModuleButtonService>().SaveForm(button);
        var roleId = AppFixture.NewName("role");

        var saved = await app.Call(client, Post, "Permission/role/SaveAuthorize", new { roleId, moduleIds = root.ModuleId + "," + leaf.ModuleId, moduleButtonIds = button.ModuleButtonId });
        Assert.Equal(200, saved.GetProperty("code").GetInt32());

        var data = (await app.Call(client, Get, "Permission/role/ModuleButtonTreeJson/" + roleId)).GetProperty("data");
        var keys = data.GetProperty("checkedKeys").EnumerateArray().Select(k => k.GetString()).ToList();
        Assert.Equal(new[] { button.ModuleButtonId, leaf.ModuleId, root.ModuleId }.Order(), keys.Order());
        var rootNode = data.GetProperty("treeData").EnumerateArray().Single(n => n.GetProperty("id").GetString() == root.ModuleId);
        Assert.True(rootNode.GetProperty("checked").GetBoolean());
        var buttonNode = rootNode.GetProperty("children")[0].GetProperty("children")[0];
        Assert.Equal(button.ModuleButtonId, buttonNode.GetProperty("id").GetString());
        Assert.True(buttonNode.GetProperty("checked").GetBoolean());

        var empty = await app.Call(client, Post, "Permission/role/SaveAuthorize", new { roleId = "", moduleIds = root.ModuleId });
        Assert.Equal(500, empty.GetProperty("code").GetInt32());
        await modules.RemoveAsync(root.ModuleId);
    }

    [Fact]
    public async Task OrganisationTreeOfNonSystemUserHasOnlyGrantedUnits()
    {
        using var scope = app.Scope();
        var organizes = scope.ServiceProvider.GetRequiredService<OrganizeService>();
        var granted = new OrganizeEntity { ParentId = "0", FullName = "granted", SortCode = 1 };
        var other = new OrganizeEntity { ParentId = "0", FullName = "other", SortCode = 2 };
        await organizes.SaveForm(granted);
        await organizes.SaveForm(other);
        var role = new RoleEntity { OrganizeId = "org-root", FullName = "limited" };
        await scope.ServiceProvider.GetRequiredService<RoleService>().SaveForm(role);
        await scope.ServiceProvider.GetRequiredService<PermissionAppliction>().SaveAuthorizeOrganize(role.RoleId, granted.OrganizeId);
        var user = await app.AddUser(scope, role.RoleId);

        var tree = (await app.Call(app.Client(await app.Login(user.Account, "pw")), Post, "Permission/GetOrganizeTreeJson")).GetProperty("data").GetString();
        var nodes = JsonDocument.Parse(tree).RootElement.EnumerateArray().Select(n => n.GetProperty("id").GetString()).ToList();
        Assert.Equal(new[] { "org-root", granted.OrganizeId }, nodes);

        var all = (await app.Call(app.Client(await app.Login(AppFixture.Admin, AppFixture.AdminPassword)), Post, "Permission/GetOrganizeTreeJson")).GetProperty("data").GetString();
        Assert.Contains(other.OrganizeId, all);
        Assert.Contains(granted.OrganizeId, all);
        await organizes.RemoveAsync(new List<OrganizeEntity> { granted, other });
    }
}
