/*
 * City record with coordinates stored as strings, an integer radius, a title and its list of
 * events, each of which can point back to a City.
 */
using System;
using System.Collections.Generic;

using ZenneRen;

using SQLite;

namespace ZenneRen.Models
{
    public class City
    {
        public DateTime created { get; set; }
        public int id { get; set; }
        public string latitude { get; set; }
        public string longitude { get; set; }
        public DateTime modified { get; set; }
        public string position { get; set; }
        public int radius { get; set; }
        public string title { get; set; }
        public List<Event> event_set { get; set; }
    }
}
