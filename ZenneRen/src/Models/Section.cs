/*
 * Section content with a title and text in two languages. The getters choose Italian for an
 * Italian UI culture and English otherwise, and HtmlText wraps the chosen text in a Helvetica span
 * with a white background.
 */
using System;

using System.Globalization;

using Xamarin.Forms;
using Xamarin.Essentials;

using Shiny;
using Shiny.Locations;

using SQLite;

using ZenneRen;

namespace ZenneRen.Models
{
    public class SectionTranslation
    {
        public string text { get; set; }
        public string title { get; set; }
    }

    public class Section
    {
        public int id { get; set; }
        public string image { get; set; }

        public Translation<SectionTranslation> translations { get; set; }

        public DateTime created { get; set; }
        public DateTime modified { get; set; }

        public string text_translation
        {
            get
            {
                // Unlike the other models, there is no empty-string default here, so a missing
                // translation yields null.
                if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "it")
                    return translations?.it?.text;
                else
                    return translations?.en?.text;
            }
        }

        public string HtmlText
        {
            get
            {
                // A null text_translation is written as an empty span by String.Format.
                return String.Format("<span id='content' style=\"background-color:white; font-family: 'Helvetica';\">{0}</span>", text_translation);
            }
        }

        public string Title
        {
            get
            {
                // Returns null rather than an empty string when the translation is missing.
                if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "it")
                    return translations?.it?.title;
                else
                    return translations?.en?.title;
            }
        }

    }
}
