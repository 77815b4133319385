using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using EvneZa.AdminApplication;
using EvneZa.AdminApplication.AppLog;
using EvneZa.AdminApplication.Application;
using EvneZa.AdminApplication.Authorize;
using EvneZa.AdminApplication.BConfig;
using EvneZa.AdminApplication.DataItem;
using EvneZa.AdminApplication.Entity;
using EvneZa.AdminApplication.Enums;
using EvneZa.AdminApplication.Extensions;
using EvneZa.AdminApplication.Module;
using EvneZa.AdminApplication.ModuleButton;
using EvneZa.AdminApplication.Service.AppClient;
using EvneZa.AdminApplication.Service.Operation;
using Jalrano.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Admin.Tests;

/// <summary>
/// Services taken, in a scope, from the program's own container.
/// </summary>
[Collection("app")]
public class ApplicationServiceTests(AppFixture app)
{
    private static Pagination Condition(object condition) => new Pagination { Rows = 50, ConditionJson = JsonSerializer.Serialize(condition) };

    private static async Task<ModuleEntity> AddModule(IServiceProvider services, string parentId, string url = null)
    {
        var module = new ModuleEntity { ParentId = parentId, FullName = AppFixture.NewName("m"), UrlAddress = url, EnabledMark = 1 };
        await services.GetRequiredService<ModuleService>().SaveForm(module);
        return module;
    }

    [Fact]
    public async Task PermissionApplicationGrantsMenusAndUnitsToARole()
    {
        var roleId = AppFixture.NewName("role");
        string userId;
        using (var setup = app.Scope())
        {
            userId = (await app.AddUser(setup, roleId)).UserId;
        }
        using var scope = app.Scope(userId);
        var services = scope.ServiceProvider;
        var permission = services.GetRequiredService<PermissionAppliction>();
        var granted = await AddModule(services, "0");
        var other = await AddModule(services, "0");
        var disabled = await AddModule(services, "0");
        await services.GetRequiredService<ModuleService>().Enabled(disabled.ModuleId);

        Assert.Equal(1, await permission.SaveAuthorize(AuthorizeTypeEnum.Role, roleId, granted.ModuleId + "," + disabled.ModuleId, null, null, null));
        var routes = (await permission.RoutesList()).Select(m => m.ModuleId).ToList();
        Assert.Equal(new[] { granted.ModuleId }, routes);

        await permission.SaveAuthorizeOrganize(roleId, "org-root");
        var unit = (await permission.OrganizeTreeJson(roleId)).Single(n => n.Id == "org-root");
        Assert.True(unit.Checked);
        Assert.Contains(await permission.GetOrganizeTreeJson(), n => n.Id == "org-root");

        Assert.Equal(1, await permission.SaveAuthorize(AuthorizeTypeEnum.Module, roleId, other.ModuleId, null, null, null));
        Assert.Equal(new[] { other.ModuleId }, (await permission.GetMenuData(roleId)).Select(m => m.ModuleId));
        Assert.Equal(new[] { other.ModuleId }, (await permission.AuthorizedDataList(roleId)).Select(a => a.ItemId));
        Assert.Equal(new[] { other.ModuleId }, await permission.AuthorizedKeyList(roleId));
        Assert.True((await permission.OrganizeTreeJson(roleId)).Single(n => n.Id == "org-root").Checked);
    }

    [Fact]
    public async Task DataDictionaryCategoriesDetailsAndCascadingRemove()
    {
        using var scope = app.Scope();
        var services = scope.ServiceProvider;
        var dictionary = services.GetRequiredService<DataItemApplication>();
        var code = AppFixture.NewName("dic");
        var category = new DataItemEntity { ItemCode = code, ItemName = "category", EnabledMark = 1 };
        await dictionary.SaveForm(category);
        var child = new DataItemEntity { ParentId = category.ItemId, ItemCode = code + "-child", EnabledMark = 1 };
        await dictionary.SaveForm(child);
        var second = new DataItemDetailEntity { ItemId = category.ItemId, ItemName = "second", SortCode = 2, EnabledMark = 1 };
        var first = new DataItemDetailEntity { ItemId = category.ItemId, ItemName = "first", SortCode = 1, EnabledMark = 1 };
        await dictionary.DetailSaveForm(second);
        await dictionary.DetailSaveForm(first);

        Assert.Equal(code, (await dictionary.Entity(category.ItemId)).ItemCode);
        Assert.Contains(await dictionary.List(), d => d.ItemId == child.ItemId);
        Assert.Equal(new[] { "first", "second" }, (await dictionary.DetailList(category.ItemId)).Select(d => d.ItemName));
        Assert.Equal("second", (await dictionary.DetailEntity(second.ItemDetailId)).ItemName);
        await dictionary.DetailEnabledMark(second.ItemDetailId);
        Assert.Equal(0, (await dictionary.DetailEntity(second.ItemDetailId)).EnabledMark);
        Assert.Equal(new[] { "first", "second" }, (await services.GetRequiredService<DataItemDetailService>().GetDataItemList(code)).Select(d => d.ItemName));
        Assert.Equal(2, (await services.GetRequiredService<DataItemService>().GetPaginaList(Condition(new { itemCode = code }))).Count);
        Assert.Equal(2, (await services.GetRequiredService<DataItemService>().GetPaginaList(Condition(new { itemCode = code, isTree = "1" }))).Count);
        Assert.Equal(1, (await services.GetRequiredService<DataItemDetailService>().GetPaginaList(Condition(new { itemId = category.ItemId, itemName = "sec" }))).Count);

        Assert.Equal(1, await dictionary.DetailRemove(first.ItemDetailId));
        await dictionary.Remove(category.ItemId);
        Assert.Null(await dictionary.Entity(category.ItemId));
        Assert.Null(await dictionary.Entity(child.ItemId));
        Assert.Empty(await dictionary.DetailList(category.ItemId));
    }

    [Fact]
    public async Task ApplicationLogPagesByApplicationKeyAndLoggedDays()
    {
        using var scope = app.Scope();
        var logs = scope.ServiceProvider.GetRequiredService<AppLogService>();
        var application = AppFixture.NewName("app");
        var lastDay = new AppLogEntity { Application = application, Logger = "L", Message = "the key", Logged = new DateTime(2024, 5, 28, 23, 0, 0) };
        var firstDay = new AppLogEntity { Application = application, Logger = "L", Message = "key too", Logged = new DateTime(2024, 5, 1, 8, 0, 0) };
        var dayAfter = new AppLogEntity { Application = application, Logger = "L", Message = "the key", Logged = new DateTime(2024, 5, 29, 1, 0, 0) };
        var otherMessage = new AppLogEntity { Application = application, Logger = "L", Message = "other", Logged = new DateTime(2024, 5, 10) };
        foreach (var log in new[] { lastDay, firstDay, dayAfter, otherMessage })
        {
            Assert.Equal(1, await logs.SaveForm(log));
        }

        var page = await scope.ServiceProvider.GetRequiredService<LogApplication>().GetPaginaList(Condition(new { application, key = "key", logger = "L", logged = new[] { "2024-05-01", "2024-05-28" } }));
        Assert.Equal(2, page.Count);
        Assert.Equal(new[] { lastDay.Id, firstDay.Id }, ((List<AppLogEntity>)page.Data).Select(l => l.Id));

        Assert.Equal("the key", (await logs.GetEntity(lastDay.Id)).Message);
        Assert.Equal(1, await logs.Remove(lastDay.Id));
        await Assert.ThrowsAsync<ArgumentNullException>(() => logs.Remove(lastDay.Id));
    }

    [Fact]
    public async Task SettingsSavedByGroupAndRead()
    {
        using var scope = app.Scope();
        var config = scope.ServiceProvider.GetRequiredService<BConfigService>();
        var group = AppFixture.NewName("g");
        var name = AppFixture.NewName("k");
        await config.SaveFormDictionary(group, new Dictionary<string, string> { [name] = "first", ["enableCallBack"] = "1" });
        var remarked = await config.Find().SingleAsync(t => t.BGroup == group && t.BName == name);
        remarked.BMark = "remark";
        await config.SaveForm(remarked);
        await config.SaveFormDictionary(group, new Dictionary<string, string> { [name] = "second" });
        try
        {
            Assert.Equal("second", await config.GetValue(name));
            Assert.Equal("remark", (await config.Find().AsNoTracking().SingleAsync(t => t.Id == remarked.Id)).BMark);
            var values = await config.FindGroup(group);
            Assert.Equal(2, values.Count);
            Assert.Equal("second", values[name].GetValue<string>());
            var common = await config.FindComEntity(new List<string> { "enableCallBack", name });
            Assert.Equal(1, common["enableCallBack"].GetValue<int>());
            Assert.Equal("second", common[name].GetValue<string>());
            Assert.Equal(2, (await config.GetPaginaList(Condition(new { bGroup = group }))).Count);
        }
        finally
        {
            foreach (var row in await config.Find().Where(t => t.BGroup == group).ToListAsync())
            {
                Assert.Equal(1, await config.Remove(row.Id));
            }
        }
    }

    [Fact]
    public async Task ModuleButtonsAndTheButtonsGrantedToARole()
    {
        using var scope = app.Scope();
        var services = scope.ServiceProvider;
        var buttons = services.GetRequiredService<ModuleButtonService>();
        var moduleId = AppFixture.NewName("mod");
        var add = new ModuleButtonEntity { ModuleId = moduleId, FullName = "add", SortCode = 1 };
        var edit = new ModuleButtonEntity { ModuleId = moduleId, FullName = "edit", SortCode = 2 };
        await buttons.SaveForm(add);
        await buttons.SaveForm(edit);
        var roleId = AppFixture.NewName("role");
        await services.GetRequiredService<AuthorizeService>().SaveForm(new AuthorizeEntity { Category = 2, ObjectId = roleId, ItemType = 2, ItemId = edit.ModuleButtonId });

        Assert.Equal("add", (await buttons.GetEntity(add.ModuleButtonId)).FullName);
        Assert.Equal(2, (await buttons.GetPaginaList(new Pagination(), moduleId)).Count);
        Assert.Equal(2, (await buttons.GetPaginaList(Condition(new { moduleId }))).Count);
        Assert.Equal(new[] { "add", "edit" }, (await buttons.GetAutherButton(moduleId, roleId, true)).Select(b => b.FullName));
        Assert.Equal(new[] { "edit" }, (await buttons.GetAutherButton(moduleId, roleId, false)).Select(b => b.FullName));
        var last = new ModuleButtonEntity { ModuleButtonId = "00000000-" + moduleId, ModuleId = moduleId, FullName = "last", SortCode = 3 };
        await buttons.AddAsync(last);
        Assert.Equal(new[] { "add", "edit", "last" }, ((List<ModuleButtonEntity>)(await buttons.GetPaginaList(Condition(new { moduleId }))).Data).Select(b => b.FullName));

        Assert.Equal(1, await buttons.Remove(add.ModuleButtonId));
        Assert.Equal(2, await buttons.RemoveRange(new List<string> { edit.ModuleButtonId, last.ModuleButtonId }));
    }

    [Fact]
    public async Task UserMenusByRelationAndGrantChecks()
    {
        using var scope = app.Scope();
        var services = scope.ServiceProvider;
        var modules = services.GetRequiredService<ModuleService>();
        var authorize = services.GetRequiredService<AuthorizeService>();
        var prefix = "/" + AppFixture.NewName("p");
        var parent = await AddModule(services, "0", prefix);
        var child = await AddModule(services, parent.ModuleId, prefix + "/child");
        var userId = AppFixture.NewName("user");
        var roleId = AppFixture.NewName("role");
        await services.GetRequiredService<BaseDbContext>().AddAsync(new UserRelationEntity { UserId = userId, ObjectId = roleId });
        await authorize.SaveForm(new AuthorizeEntity { Category = 2, ObjectId = roleId, ItemType = 1, ItemId = child.ModuleId });

        Assert.Equal(new[] { child.ModuleId }, (await modules.GetMenuListRole(userId)).Select(m => m.ModuleId));
        Assert.Equal(new[] { child.ModuleId }, (await modules.GetList(parent.ModuleId)).Select(m => m.ModuleId));
        Assert.Equal(1, (await modules.GetPaginaList(new Pagination(), parent.ModuleId)).Count);
        Assert.Equal(2, (await modules.GetPaginaList(Condition(new { urlAddress = prefix }))).Count);
        var grants = await authorize.GetPaginaList(Condition(new { objectId = roleId, itemType = 1 }));
        Assert.Equal(1, grants.Count);

        Assert.False(await authorize.CheckExists(prefix));
        var moduleGrant = new AuthorizeEntity { Category = (int)AuthorizeTypeEnum.Module, ObjectId = parent.ModuleId, ItemType = 1, ItemId = child.ModuleId };
        await authorize.SaveForm(moduleGrant);
        Assert.True(await authorize.CheckExists(prefix));
        Assert.Equal(1, await authorize.Remove(moduleGrant.AuthorizeId));
    }

    [Fact]
    public async Task SignedClientRequestsAreVerifiedWithinTenMinutes()
    {
        using var scope = app.Scope();
        var services = scope.ServiceProvider;
        var appKey = AppFixture.NewName("key");
        await services.GetRequiredService<AppClientService>().AddAsync(new AppClientEntity { AppKey = appKey, AppSecret = "s3cret" });
        var verify = services.GetRequiredService<AppClientApplication>();
        var data = new Dictionary<string, object> { ["a"] = 1, ["b"] = "x" };

        var now = DateTime.Now.DtToUnix();
        Assert.True(await verify.Verify(data.GetSign("s3cret", now), appKey, now, data));
        Assert.False(await verify.Verify(data.GetSign("other", now), appKey, now, data));
        var nineMinutes = DateTime.Now.AddMinutes(-9).DtToUnix();
        Assert.True(await verify.Verify(data.GetSign("s3cret", nineMinutes), appKey, nineMinutes, data));
        var stale = DateTime.Now.AddMinutes(-11).DtToUnix();
        Assert.False(await verify.Verify(data.GetSign("s3cret", stale), appKey, stale, data));
        await Assert.ThrowsAsync<ArgumentNullException>(() => verify.Verify("x", "unknown-" + appKey, now, data));
    }

    [Fact]
    public async Task OperationLogIsAddedAndFound()
    {
        using var scope = app.Scope();
        var operations = scope.ServiceProvider.GetRequiredService<OperationService>();
        var entry = new OperationLogEntity { Id = Guid.NewGuid().ToString(), OperationName = "admin", OperationDate = DateTime.Now, Modular = "user", Content = "saved" };
        Assert.Equal(1, await operations.AddAsync(entry));
        Assert.Equal("saved", (await operations.Find().AsNoTracking().SingleAsync(t => t.Id == entry.Id)).Content);
    }

    [Fact]
    public void Helpers()
    {
        var cipher = CryptoUnit.Encrypt("文本 text", "key");
        Assert.Equal("文本 text", CryptoUnit.Decrypt(cipher, "key"));
        Assert.NotEqual(cipher, CryptoUnit.Encrypt("文本 text", "other"));

        var expected = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Uri.EscapeDataString("a=1,b=x y,secret=sts=100")))).ToLowerInvariant();
        Assert.Equal(expected, new Dictionary<string, object> { ["a"] = 1, ["b"] = "x y" }.GetSign("s", "100"));

        Assert.Matches("^[0-9]{12}$", RandomCode.CreateCode(12));
        Assert.Matches("^[0-9a-z]{8}$", RandomCode.CreateCode(8, 2));
        Assert.Matches("^" + DateTime.Now.ToString("yyyyMMdd") + "[0-9]{10}$", RandomCode.CreateNo());

        var time = new DateTime(2024, 5, 9, 9, 0, 0);
        Assert.Equal(time, UnixTimeUtil.UnixToDt(time.DtToUnix()));
        Assert.Equal(time, UnixTimeUtil.UnixToDt(time.DtToUnix(2), 2));

        var range = JsonNode.Parse("[\"2024-05-09 09:00:00\", \"2024-05-28 13:50:31\"]").GetDate();
        Assert.Equal(time, range.StartDate);
        Assert.Equal(new DateTime(2024, 5, 28, 13, 50, 31), range.EndDate);
    }

    [Fact]
    public void StartupChoosesTheDatabaseProvider()
    {
        IConfiguration Settings(string dbType) => new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["ConnectionStrings:DBType"] = dbType,
            ["ConnectionStrings:DefaultConnection"] = "Server=localhost;Database=evneza_admin;",
        }).Build();

        var services = new ServiceCollection();
        new Startup().ConfigureServices(services, Settings("MSSQL"));
        using var provider = services.BuildServiceProvider();
        using var scope = provider.CreateScope();
        Assert.Equal("Microsoft.EntityFrameworkCore.SqlServer", scope.ServiceProvider.GetRequiredService<BaseDbContext>().Database.ProviderName);

        var error = Assert.Throws<Exception>(() => new Startup().ConfigureServices(new ServiceCollection(), Settings("oracle")));
        Assert.Equal("oracle DB type not supported", error.Message);
    }
}
