/*
 * Manages organizations through OrganizeService. When an existing organization is saved, its new
 * FullName is first copied onto the OrganizeName of every role linked to it through RoleService,
 * so the name stored on the roles matches the organization's.
 */
using EvneZa.AdminApplication.Authorize;
using EvneZa.AdminApplication.Entity;
using EvneZa.AdminApplication.Module;
using EvneZa.AdminApplication.Organize;
using EvneZa.AdminApplication.Role;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Jalrano;
using VelteNo.Host.Controllers;
namespace Jalrano.Host.Api
{
    /// <summary>
    /// 机构管理
    /// </summary>
    public class OrganizeController : BaseAdminController
    {
        /// <summary>
        /// 机构.
        /// </summary>
        private readonly OrganizeService service;
        private readonly RoleService roleService;

        /// <summary>
        /// 构造接口.
        /// </summary>
        public OrganizeController(OrganizeService organizeService, RoleService roleService)
        {
            service = organizeService;
            this.roleService = roleService;
        }
        [HttpGet("{id}")]
        public async Task<ResultValue> Get(string id)
        {
            ResultValue result = ResultValue.Current;
            result.Data = await service.GetEntity(id);
            return result;
        }

        [HttpDelete("{id}")]
        public async Task<ResultValue> Delete(string id)
        {
            ResultValue result = ResultValue.Current;
            // Data holds whatever Remove returns; Code is not set from it.
            result.Data = await service.Remove(id);
            return result;
        }

        [HttpGet("List")]
        public async Task<ResultValue> List()
        {
            ResultValue result = ResultValue.Current;
            result.Data = await service.Find().OrderBy(t => t.SortCode).ToListAsync();
            return result;
        }

        [HttpPost("SaveForm")]
        public async Task<ResultValue> SaveFormAsync(OrganizeEntity entity)
        {
            ResultValue result = ResultValue.Current;
            // A non-empty OrganizeId marks an existing organization; a new one has no roles to
            // update, so this step is skipped.
            if (!string.IsNullOrEmpty(entity.OrganizeId))
            {
                List<RoleEntity> roles = await roleService.Find().Where(t => t.OrganizeId == entity.OrganizeId).ToListAsync();
                roles.ForEach(t => t.OrganizeName = entity.FullName);
                // Roles are saved before the organization, so if the save below returns zero the
                // roles already carry the new name.
                await roleService.SaveForm(roles);
            }
            int r = await service.SaveForm(entity);
            // A positive count from the service means OK; zero or less means Error.
            result.Code = r > 0 ? CodeStatus.OK : CodeStatus.Error;
            result.Msg = "保存成功";
            return result;
        }
    }
}
