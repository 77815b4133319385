/*
 * Carries a user id, the current password and two entries of the new one.
 */
namespace EvneZa.AdminApplication.Model
{
    public class PassWordModel
    {
        public string  UserId { get; set; }
        public string OldPassWord { get; set; }
        public string NewPassWord1 { get; set; }
        public string NewPassWord2 { get; set; }
    }

}
