namespace EvneZa.AdminApplication.Model
{    
    /// <summary>
    /// Carries a user code and the password to set for that user.
    /// </summary>
    public class PasswordResetModel
    {
        /// <summary>
        /// 用户编码
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 重置密码
        /// </summary>
        public string PassWord { get; set; }
    }
}
