/*
 * Wraps BaseUserService for user management: lookup, enable, remove, full list and paged list. It
 * also handles passwords. New users get a random Secretkey and their password is encrypted with
 * it. Edits keep the stored password and key. Changes and resets re-encrypt the new password with
 * the user's existing key before handing the user id to the service.
 */
using EvneZa.AdminApplication.Entity;
using EvneZa.AdminApplication.Extensions;
using EvneZa.AdminApplication.Model;
using EvneZa.AdminApplication.User;
using Jalrano;
using Jalrano.Models;
using Microsoft.EntityFrameworkCore;

namespace EvneZa.AdminApplication.Application;

/// <summary>
/// 用户管理
/// </summary>
public class UserApplication : IService
{
    private readonly BaseUserService baseUserService;

    public UserApplication(BaseUserService baseUserService)
    {
        this.baseUserService = baseUserService;
    }

    public async Task<BaseUserEntity> GetUserEntity(string id)
    {
        return await baseUserService.GetEntity(id);
    }

    public async Task<int> Enabled(string id)
    {
        return await baseUserService.Enabled(id);
    }

    public async Task<int> Remove(string id)
    {
        return await baseUserService.Remove(id);
    }

    public async Task<List<BaseUserEntity>> List()
    {
        // Loads every user row with no filter or paging.
        return await baseUserService.Find().ToListAsync();
    }

    public async Task<QueryResult> PaginaList(Pagination pagination)
    {
        return await baseUserService.GetPaginaList(pagination);
    }

    /// <summary>
    /// 新用户生成密钥并加密密码；修改时保留已存的密码与密钥
    /// </summary>
    public async Task<int> UserSaveForm(BaseUserEntity entity)
    {
        // An empty UserId marks a new user.
        if (string.IsNullOrEmpty(entity.UserId))
        {
            // Each user gets its own key. Login and RevisePassword encrypt with it to check
            // passwords, so it must be set before the password is encrypted.
            entity.Secretkey = RandomCode.CreateCode();
            entity.Password = CryptoUnit.Encrypt(entity.Password, entity.Secretkey);
        }
        else
        {
            // Reads without tracking so the context does not hold a second instance with the same
            // key as entity.
            var stored = await baseUserService.Find().AsNoTracking().FirstOrDefaultAsync(t => t.UserId == entity.UserId);
            // Throws when the given UserId has no stored row.
            ArgumentNullException.ThrowIfNull(stored, nameof(entity.UserId));
            // Overwrites whatever the form sent, so a save from the edit form can never change the
            // password or key.
            entity.Password = stored.Password;
            entity.Secretkey = stored.Secretkey;
        }
        return await baseUserService.SaveForm(entity);
    }

    /// <summary>
    /// 修改密码：原密码须正确，两次新密码须一致
    /// </summary>
    public async Task<int> RevisePassword(PassWordModel model)
    {
        var user = await baseUserService.GetEntity(model.UserId);
        ArgumentNullException.ThrowIfNull(user, nameof(model.UserId));
        // The old password is checked first, so a wrong old password is reported even if the two
        // new entries also differ.
        if (CryptoUnit.Encrypt(model.OldPassWord, user.Secretkey) != user.Password)
        {
            throw new Exception("原密码错误");
        }
        if (model.NewPassWord1 != model.NewPassWord2)
        {
            throw new Exception("两次输入的新密码不一致");
        }
        // Keeps the existing Secretkey. Only the encrypted password value changes on the loaded
        // entity.
        user.Password = CryptoUnit.Encrypt(model.NewPassWord1, user.Secretkey);
        // Only the UserId is passed on. The new password has been set on the entity loaded above.
        return await baseUserService.RevisePassword(user.UserId);
    }

    /// <summary>
    /// 重置密码
    /// </summary>
    public async Task<int> ResetPassword(PasswordResetModel model)
    {
        var user = await baseUserService.GetEntity(model.Id);
        ArgumentNullException.ThrowIfNull(user, nameof(model.Id));
        // The reset skips any old-password check and encrypts the given password with the user's
        // existing key.
        user.Password = CryptoUnit.Encrypt(model.PassWord, user.Secretkey);
        return await baseUserService.RevisePassword(user.UserId);
    }
}
