/*
 * User account data: identity and name fields, a profile image, active, staff and superuser flags,
 * and join and last-login timestamps.
 */
using System;

namespace ZenneRen.Models
{
    public class User
    {
        public DateTime date_joined { get; set; }
        public string email { get; set; }
        public string first_name { get; set; }
        public int id { get; set; }
        public string image { get; set; }
        public bool is_active { get; set; }
        public bool is_staff { get; set; }
        public bool is_superuser { get; set; }
        public DateTime last_login { get; set; }
        public string last_name { get; set; }
        public string username { get; set; }
    }
}
