/*
 * Generic pair holding one T for each language: Italian and English.
 */
namespace ZenneRen.Models
{
    public class Translation<T>
    {
        public T it { get; set; }
        public T en { get; set; }
    }
}
