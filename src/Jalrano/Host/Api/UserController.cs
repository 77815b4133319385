/*
 * Exposes user administration over HTTP: fetching one user, a list or a page of users, enabling,
 * deleting and saving a user, and changing or resetting a password. Each action takes a result
 * object from ResultValue.Current, awaits the matching UserApplication method and puts what it
 * returns into Data. Only the two password actions catch exceptions, so a failing call in any
 * other action propagates out of it. The save action is the only one that sets the result code
 * from the value it gets back.
 */
using EvneZa.Core;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore.Migrations.Internal;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading.Tasks;
using EvneZa.AdminApplication.Application;
using EvneZa.AdminApplication.Account.Model;
using EvneZa.AdminApplication.Entity;
using System.ComponentModel.Design;
using VelteNo.Host.Controllers;

namespace Jalrano.Host.Api
{
    /// <summary>
    /// 登录模块
    /// </summary>
    public class UserController : BaseAdminController
    {

        /// <summary>
        /// The application service supplied through the constructor; every action calls into it,
        /// and the controller keeps no other state.
        /// </summary>
        readonly UserApplication userApp;
        public UserController(UserApplication service)
        {
            userApp = service;
        }

        #region 获取数据

        /// <summary>
        /// 根据编号获取用户实体
        /// </summary>
        /// <returns></returns>
        [HttpGet("{id}")]
        public async Task<ResultValue> Get(string id)
        {
            var result = ResultValue.Current;
            // The entity looked up by the route id is placed in Data unchanged.
            result.Data= await userApp.GetUserEntity(id);
            return result;
        }
        /// <summary>
        /// 启用用户
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet("Enabled/{id}")]
        public async Task<ResultValue> Enabled(string id)
        {
            var result = ResultValue.Current;
            result.Data = await userApp.Enabled(id);
            return result;
        }
        /// <summary>
        /// 通过编号删除用户
        /// </summary>
        /// <returns></returns>
        [HttpDelete("{id}")]
        public async Task<ResultValue> Delete(string id)
        {
            var result = ResultValue.Current;
            result.Data = await userApp.Remove(id);
            return result;
        }

        /// <summary>
        /// 获取用户列表
        /// </summary>
        /// <returns></returns>
        [HttpGet("List")]
        public async Task<ResultValue> List()
        {
            var result = ResultValue.Current;
            result.Data = await userApp.List();
            return result;
        }
        /// <summary>
        /// 分页获取用户
        /// </summary>
        /// <returns></returns>
        [HttpPost("PaginaList")]
        public async Task<ResultValue> PaginaList(Jalrano.Models.Pagination pagination)
        {
            var result = ResultValue.Current;
            // Paging settings arrive in the request body and are passed straight through, so the
            // page shape in Data is whatever PaginaList returns.
            result.Data = await userApp.PaginaList(pagination);
            return result;
        }
        /// <summary>
        /// 保存用户
        /// </summary>
        /// <returns></returns>
        [HttpPost("SaveForm")]
        public async Task<ResultValue> SaveFormAsync(BaseUserEntity entity)
        {
            var result = ResultValue.Current;
            var n = await userApp.UserSaveForm(entity);
            // The count returned by the save decides the code: 1 or more gives success, while 0 or
            // a negative count gives fail.
            result.Code = n > 0 ? CodeStatus.success : CodeStatus.fail;
            result.Msg = "保存成功";
            return result;
        }

        
        /// <summary>
        /// 修改密码
        /// </summary>
        /// <returns></returns>
        [HttpPost("modifyPassword")]
        public async Task<ResultValue> RevisePassword( EvneZa.AdminApplication.Model.PassWordModel model)
        {
            var result = ResultValue.Current;
           
            try
            {
                // Any exception from the change is caught below and turned into a message, so the
                // request does not fail with an error.
                await userApp.RevisePassword(model);
                result.Msg = "修改成功";
                return result;
            }
            catch (Exception e)
            {

                result.Msg = "修改失败";
                // The exception text is returned in Data so the caller can see why the change
                // failed; the code obtained from ResultValue.Current is not changed here.
                result.Data = e.Message;
                return result;
            }

        }
        /// <summary>
        /// 重置密码
        /// </summary>
        /// <returns></returns>
        [HttpPost("resetPassword")]
        public async Task<ResultValue> ResetPassword(EvneZa.AdminApplication.Model.PasswordResetModel model)
        {
            var result = ResultValue.Current;

            try
            {
                // As with the password change, a thrown exception is caught and reported through
                // Msg and Data.
                await userApp.ResetPassword(model);
                result.Msg = "修改成功";
                return result;
            }
            catch (Exception e)
            {
                result.Msg = "重置失败";
                result.Data = e.Message;
                return result;
            }

        }
        #endregion
    }
}
