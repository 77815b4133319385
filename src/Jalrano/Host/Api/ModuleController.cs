/*
 * Exposes module endpoints over ModuleService: get by id, delete, full list, enabled routes, save,
 * enable and a nested menu. GetMenuData loads modules not marked deleted, sorted by SortCode, and
 * AddMenuData nests them recursively by ParentId from "0", keeping each module's URL. Delete and
 * save turn the service's returned count into OK when it is positive and Error otherwise.
 */
using EvneZa.AdminApplication.Module;
using EvneZa.AdminApplication.Entity;
using EvneZa.AdminApplication.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Jalrano;
using VelteNo.Host.Controllers;
namespace Jalrano.Host.Api
{
    /// <summary>
    /// 模块信息管理
    /// </summary>
    public class ModuleController : BaseAdminController
    {
        /// <summary>
        /// 模块管理
        /// </summary>
        private readonly ModuleService moduleService;
    
        /// <summary>
        /// 构造接口.
        /// </summary>
        public ModuleController(ModuleService moduleService)
        {
            this.moduleService = moduleService;
        }

        [HttpGet("{id}")]
        public async Task<ResultValue> Get(string id)
        {
            ResultValue result = ResultValue.Current;
            result.Data = await moduleService.GetEntity(id);
            return result;
        }

        [HttpDelete("{id}")]
        public async Task<ResultValue> RemoveAsync(string Id)
        {
            ResultValue result = ResultValue.Current;
            int r = await moduleService.RemoveAsync(Id);
            result.Code = r > 0 ? CodeStatus.OK : CodeStatus.Error;
            return result;
        }

        [HttpGet("GetMenuData")]
        public async Task<ResultValue> GetMenuData()
        {
            ResultValue result = ResultValue.Current;

       
            // Filters on DeleteMark only; EnabledMark is not checked here, unlike RoutesList, so
            // disabled modules still appear in the menu.
            List<ModuleEntity> menulist =await moduleService.Find().Where(t => t.DeleteMark.Equals(0)).OrderBy(t => t.SortCode).ToListAsync();
            List<MenuData> menuData = AddMenuData(menulist);
            result.Data = menuData;
            return result;
        }



        /// <summary>
        /// Example: modules M1 (parent "0", url "/a") and M2 (parent M1) give [M1{url:"/a",
        /// menus:[M2{menus:[]}]}]; each level keeps the SortCode order of the input list.
        /// </summary>
        private List<MenuData> AddMenuData(List<ModuleEntity> list, string parentId = "0")
        {
            List<MenuData> menus = new List<MenuData>();
            foreach (ModuleEntity item in list.FindAll(t => t.ParentId == parentId))
            {
                var menu = new MenuData(item.ModuleId, item.FullName, "icon-view");
                menu.url = item.UrlAddress;
                menu.menus = AddMenuData(list, item.ModuleId);
                menus.Add(menu);
            }
            return menus;
        }

        [HttpGet("List")]
        public async Task<ResultValue> List()
        {
            ResultValue result = ResultValue.Current;
            // Returns every module, including disabled and deleted ones.
            result.Data = await moduleService.Find().OrderBy(t => t.SortCode).ToListAsync();
            return result;
        }

        [HttpGet("RoutesList")]
        public async Task<ResultValue> RoutesList()
        {
            ResultValue result = ResultValue.Current;
            // Keeps only modules with EnabledMark 1 and DeleteMark 0.
            result.Data = await moduleService.Find().Where(t => t.EnabledMark==1&&t.DeleteMark==0).OrderBy(t => t.SortCode).ToListAsync();
            return result;
        }

        [HttpPost("SaveForm")]
        public async Task<ResultValue> SaveFormAsync(ModuleEntity entity)
        {
            ResultValue result = ResultValue.Current;
            int r = await moduleService.SaveForm(entity);
            result.Code = r > 0 ? CodeStatus.OK : CodeStatus.Error;
            // The message is set on both outcomes, so callers must read Code to tell success from
            // failure.
            result.Msg = "保存成功";
            return result;
        }

        [HttpGet("Enabled/{id}")]
        public async Task<ResultValue> Enabled(string id)
        {
            ResultValue result = ResultValue.Current;
            // Data holds whatever Enabled returns; Code is not set from it.
            result.Data = await moduleService.Enabled(id);
            return result;
        }
    }
}
