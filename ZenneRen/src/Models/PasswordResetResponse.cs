/*
 * Password reset response carrying a single detail string.
 */
namespace ZenneRen.Models
{
    public class PasswordResetResponse
    {
        public string detail { get; set; }
    }
}
