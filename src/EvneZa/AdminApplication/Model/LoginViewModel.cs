/*
 * Carries login form input; FullName and Password are required, the password is marked for masked
 * display, and Code is optional.
 */
using System.ComponentModel.DataAnnotations;
namespace EvneZa.AdminApplication.Model
{
    public class LoginViewModel
    {
        [Required]
        [DataType(DataType.Text)]
        public string FullName { get; set; }
        [Required]
        [DataType(DataType.Password)]
        public string Password { get; set; }
        public string Code { get; set; }
    }
}
