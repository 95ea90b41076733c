/*
 * Plain latitude and longitude pair stored as doubles.
 */
namespace ZenneRen.Models
{
    public class Position
    {
        public double latitude { get; set; }
        public double longitude { get; set; }
    }
}
