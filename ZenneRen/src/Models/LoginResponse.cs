/*
 * Response body carrying a single key string returned after login.
 */
namespace ZenneRen.Models
{
    public class LoginResponse
    {
        public string key { get; set; }
    }
}
