namespace EvneZa.AdminApplication.Account.Model;

/// <summary>
/// 用户基本数据信息
/// </summary>
public record UserModel
{
    /// <summary>
    /// 用户id
    /// </summary>
    public string UserId { get; set; } = null!;

    /// <summary>
    /// 账户
    /// </summary>
    public string Account { get; set; } = null!;
    
    /// <summary>
    /// 昵称
    /// </summary>
    public string NickName { get; set; } = null!;
    
    /// <summary>
    /// 头像
    /// </summary>
    public string HeadIcon { get; set; } = null!;

    /// <summary>
    /// 性别
    /// </summary>
    public int? Gender { get; set; }

    /// <summary>
    /// 真实姓名
    /// </summary>
    public string RealName { get; set; } = null!;
    
    /// <summary>
    /// 组织机构Id
    /// </summary>
    public string OrganizeId { get; set; } = null!;
    
    /// <summary>
    /// 组织名称
    /// </summary>
    public string OrganizeName { get; set; } = null!;
    
    /// <summary>
    /// 角色Id
    /// </summary>
    public string RoleId { get; set; } = null!;
    
    /// <summary>
    /// 角色名称
    /// </summary>
    public string RoleName { get; set; } = null!;
    
    /// <summary>
    /// 是否系统
    /// </summary>
    public int? ISystem { get; set; }
}
