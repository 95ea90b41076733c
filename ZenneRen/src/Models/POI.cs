/*
 * Point-of-interest data with coordinates, a radius, texts in two languages and an optional
 * embedded video. Title, Info1 and HtmlText read the Italian translation when the UI culture's
 * two-letter code is "it" and the English one otherwise, with no fallback between the languages.
 * Info1 passes the short text through Helper.HtmlStripTags, and HtmlVideo builds a standalone HTML
 * page that hosts a YouTube or Vimeo player.
 */
using System;
using System.Globalization;

using ZenneRen;

using Shiny.Locations;

using SQLite;

using Lannolio;

namespace ZenneRen.Models
{
    public class POITranslation
    {
        public string image_caption { get; set; }
        public string short_text { get; set; }
        public string text { get; set; }
        public string title { get; set; }
    }

    public class POI
    {
        public int id { get; set; }
        public string category { get; set; }
        public DateTime? end_datetime { get; set; }
        public DateTime? start_datetime { get; set; }
        public string image { get; set; }
        public bool online { get; set; }
        public string link { get; set; }

        /// <summary>
        /// Coordinates are doubles here, while Event and City keep theirs as strings.
        /// </summary>
        public double latitude { get; set; }
        public double longitude { get; set; }
        public int radius { get; set; }

        public bool has_borghi { get; set; }
        public string video_type { get; set; }
        public string video_code { get; set; }

        public Translation<POITranslation> translations { get; set; }

        public DateTime created { get; set; }
        public DateTime modified { get; set; }

        public string Title
        {
            get
            {
                // A missing title in the selected language gives an empty string.
                if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "it")
                    return translations?.it?.title ?? "";
                else
                    return translations?.en?.title ?? "";
            }
        }

        public bool HasInfo1
        {
            get
            {
                return Info1 != null;
            }
        }

        public string Info1
        {
            get
            {
                // The short text has its HTML tags removed through Helper.HtmlStripTags, and a
                // null result is replaced by an empty string.
                if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "it")
                    return Helper.HtmlStripTags(translations?.it?.short_text) ?? "";
                else
                    return Helper.HtmlStripTags(translations?.en?.short_text) ?? "";
            }
        }

        public bool HasInfo2
        {
            get
            {
                return Info2 != null;
            }
        }

        public string Info2
        {
            get
            {
                return null;
            }
        }

        public string HtmlText
        {
            get
            {
                // The text goes unchanged into a Helvetica span with id content, and a null text
                // leaves the span empty.
                if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "it")
                    return string.Format("<span id='content' style=\"font-family: 'Helvetica';\">{0}</span>", translations?.it?.text);
                else
                {
                    return string.Format("<span id='content' style=\"font-family: 'Helvetica';\">{0}</span>", translations?.en?.text);
                }
            }
        }

        public bool HasLink
        {
            get
            {
                // Only null counts as no link, so an empty string still reports true.
                return link != null;
            }
        }

        public string HtmlVideo
        {
            get
            {
                string html = "";

                // Markup is produced only for a non-empty video_code whose video_type is exactly
                // youtube or vimeo; otherwise the result is an empty string.
                if (video_code != "")
                {
                    if (video_type == "youtube")
                    {
                        // A 250px-high, full-width YouTube embed iframe with autoplay and loop,
                        // with video_code put into the path as is.
                        html = "<html><body style=\"padding:0; margin:0;\"><iframe style=\"background-color: black;\" height=\"250px\" width=\"100%\" src=\"https://www.youtube.com/embed/" + video_code + "?autoplay=1&loop=1\" frameborder=\"0\" allow=\"accelerometer; autoplay; encrypted-media; gyroscope; picture-in-picture\"></iframe></body></html>";
                    }
                    else if (video_type == "vimeo")
                    {

                        // The Vimeo variant hides the title, byline, portrait and side dock, and
                        // also loads the Vimeo player API script.
                        html = "<html><body style=\"padding:0; margin:0;\"><iframe style=\"background-color: black;\" height=\"250px\" width=\"100%\" src=\"https://player.vimeo.com/video/" + video_code + "?title=0&byline=0&portrait=0&sidedock=0&autoplay=1&loop=1\" frameborder=\"0\" allow=\"autoplay\"></iframe>\n                <script src=\"https://player.vimeo.com/api/player.js\"></script></body></html>";
                    }
                }
                return html;
            }
        }
    }
}
