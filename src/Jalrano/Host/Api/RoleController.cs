/*
 * Role endpoints that wrap RoleService: get by id, delete, list sorted by SortCode, roles of one
 * organization, save and a paged list. Only SaveFormAsync turns a returned count into a Code; the
 * other endpoints put the service result in Data.
 */
using EvneZa.AdminApplication.Entity;
using EvneZa.AdminApplication.Models;
using EvneZa.AdminApplication.Role;
using Microsoft.AspNetCore.Mvc;
using Jalrano;
using Microsoft.EntityFrameworkCore;
using Jalrano.Models;
using VelteNo.Host.Controllers;

namespace Jalrano.Host.Api
{
    /// <summary>
    /// 角色管理
    /// </summary>
    public class RoleController : BaseAdminController
    {

        /// <summary>
        /// 服务层.
        /// </summary>
        private readonly RoleService service;
        /// <summary>
        /// 构造接口.
        /// </summary>
        public RoleController(RoleService roleService)
        {
            service = roleService;
        }

        /// <summary>
        /// 角色
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        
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

        [HttpGet("RolebyOrgId/{orgId}")]
        public async Task<ResultValue> GetOrganize(string orgId)
        {
            ResultValue result = ResultValue.Current;
            // The orgId route value selects the organization whose roles are returned.
            result.Data = await service.GetOrganize(orgId);
            return result;
        }

        [HttpPost("SaveForm")]
        public async Task<ResultValue> SaveFormAsync(RoleEntity entity)
        {
            ResultValue result = ResultValue.Current;
            // A positive count means OK; zero or less means Error, while Msg still holds the
            // save-success text.
            int r = await service.SaveForm(entity);
            result.Code = r > 0 ? CodeStatus.OK : CodeStatus.Error;
            result.Msg = "保存成功";
            return result;
        }
        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="pagination"></param>
        /// <returns></returns>
        [HttpPost("PaginaList")]
        public async Task<ResultValue> PaginaList(Pagination pagination)
        {
            ResultValue result = ResultValue.Current;
            // Paging settings come from the POST body and go to GetPaginaList unchanged.
            result.Data = await service.GetPaginaList(pagination);
            return result;
        }
    }
}
