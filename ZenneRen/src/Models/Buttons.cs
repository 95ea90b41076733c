/*
 * Button data with a link, an image and Italian and English titles, where Title picks the title
 * that matches the current UI language.
 */
using System;
using System.Globalization;

namespace ZenneRen.Models
{
    public class ButtonTranslation
    {
        public string title { get; set; }
    }

    public class Buttons
    {
        public int id { get; set; }
        public string link { get; set; }
        public string image { get; set; }
        public Translation<ButtonTranslation> translations { get; set; }
        public DateTime created { get; set; }
        public DateTime modified { get; set; }
        public string Title
        {
            get
            {
                // Any UI language other than Italian uses English with no fallback to Italian, and
                // a missing translation gives an empty string.
                if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "it")
                    return translations?.it?.title ?? "";
                else
                    return translations?.en?.title ?? "";
            }
        }
    }
}
