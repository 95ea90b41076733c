/*
 * Registration response holding a string list for each of username, password1, password2 and
 * email, plus a key string.
 */
using System.Collections.Generic;

namespace ZenneRen.Models
{
    public class RegistrationResponse
    {
        public List<string> username { get; set; }
        public List<string> password1 { get; set; }
        public List<string> password2 { get; set; }
        public List<string> email { get; set; }
        public string key { get; set; }
    }
}
