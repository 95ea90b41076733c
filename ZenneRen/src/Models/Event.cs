/*
 * Event data with texts in two languages and getters that format them for views. Each
 * language-dependent getter checks whether the current UI culture's two-letter code is "it" and
 * reads the Italian entry of translations, otherwise the English one; Title and HtmlText fall back
 * from English to Italian. Date getters turn start_datetime and end_datetime, either of which may
 * be null, into day, hour, month-year and summary strings. HtmlVideo and HtmlVideoSmall turn
 * video_type and video_code into a full HTML page that embeds a YouTube or Vimeo player.
 */
using System;
using System.Globalization;

namespace ZenneRen.Models
{
	/// <summary>
	/// Text of an event in one language, held once per language by Translation.
	/// </summary>
	public class EventTranslation
	{
		public string image_caption { get; set; }
		public string short_text { get; set; }
		public string text { get; set; }
		public string title { get; set; }
	}

	public class Event
    {
        public int id { get; set; }
        public City city { get; set; }
        public DateTime? end_datetime { get; set; }
        public DateTime? start_datetime { get; set; }
        public string image { get; set; }
        public bool online { get; set; }
        public User owner { get; set; }
        public string latitude { get; set; }
        public string longitude { get; set; }
        public string link { get; set; }
        public string video_type { get; set; }
        public string video_code { get; set; }
        public Translation<EventTranslation> translations { get; set; }
        public DateTime created { get; set; }
        public DateTime modified { get; set; }

        public string Title
        {
            get
            {
                // An Italian UI reads only the Italian title, while other languages try English,
                // then Italian, then an empty string.
                if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "it")
                    return translations?.it?.title ?? "";
                else
                    return translations?.en?.title ?? translations?.it?.title ?? "";
            }
        }

        public string Info1
        {
            get
            {
                // Requires city to be set: a null city makes this getter throw, and HasInfo1 with
                // it.
                return city.title;
            }
        }
        public bool HasInfo1
        {
            get
            {
                return Info1 != null;
            }
        }
        public string Info2
        {
            get
            {
                // Prefers the start date and uses the end date only when there is no start, as
                // day, month and four-digit year joined by the current culture's date separator;
                // with neither date it returns an empty string, so HasInfo2 is false.
                if (start_datetime != null) return start_datetime?.ToString("dd/MM/yyyy");
                if (end_datetime != null) return end_datetime?.ToString("dd/MM/yyyy");
                return "";
            }
        }
        public bool HasInfo2
        {
            get
            {
                return !string.IsNullOrEmpty(Info2);
            }
        }


        public string HtmlText
        {
            get
            {
                // The text goes unchanged into a span with id content and a Helvetica font, and a
                // missing translation gives an empty span.
                if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "it")
                    return string.Format("<span id='content' style=\"font-family: 'Helvetica';\">{0}</span>", translations?.it?.text ?? "");
                else
                {
                    // English falls back to the Italian text, then to an empty span.
                    return string.Format("<span id='content' style=\"font-family: 'Helvetica';\">{0}</span>", translations?.en?.text ?? translations?.it?.text ?? "");
                }
            }
        }
        public bool HasLink
        {
            get
            {
                return link != null;
            }
        }

        public string hour_start
        {
            get
            {
                // Hours and minutes of the start in 24-hour form, or empty when there is no start.
                if (start_datetime != null) return start_datetime?.ToString("HH:mm");
                return "";
            }
        }
        public string hour_end
        {
            get
            {
                if (end_datetime != null) return end_datetime?.ToString("HH:mm");
                return "";
            }
        }

        public string day
        {
            get
            {
                // Two-digit day of the month; unlike hour_start, this yields null rather than an
                // empty string when the date is missing.
                return start_datetime?.ToString("dd");
            }
        }
        public string day_end
        {
            get
            {
                // Same as day, applied to end_datetime.
                return end_datetime?.ToString("dd");
            }
        }

        public string monthyear
        {
            get
            {
                // Abbreviated month name and year, with month names from it-IT for an Italian UI
                // and en-US for any other culture; the result is null when there is no start date.
                if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "it")

                    return start_datetime?.ToString("MMM yyyy", CultureInfo.CreateSpecificCulture("it-IT"));
                else
                    return start_datetime?.ToString("MMM yyyy", CultureInfo.CreateSpecificCulture("en-US"));
            }
        }
        public bool has_end_datetime
        {
            get
            {
                return end_datetime != null;
            }
        }
        public string monthyear_end
        {
            get
            {
                // Same formatting as monthyear, applied to end_datetime.
                if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "it")
                    return end_datetime?.ToString("MMM yyyy", CultureInfo.CreateSpecificCulture("it-IT"));
                else
                    return end_datetime?.ToString("MMM yyyy", CultureInfo.CreateSpecificCulture("en-US"));
            }
        }

        public string HtmlVideo
        {
            get
            {
                string html = "";

                // Only a non-empty video_code whose video_type is exactly youtube or vimeo
                // produces markup, and every other case returns an empty string.
                if (video_code != "")
                {
                    if (video_type == "youtube")
                    {
                        // Whole HTML page with a 250px-high, full-width iframe on the YouTube
                        // embed player, set to autoplay and loop; video_code is put into the path
                        // as is.
                        html = "<html><body style=\"padding:0; margin:0;\"><iframe style=\"background-color: black;\" height=\"250px\" width=\"100%\" src=\"https://www.youtube.com/embed/" + video_code + "?autoplay=1&loop=1\" frameborder=\"0\" allow=\"accelerometer; autoplay; encrypted-media; gyroscope; picture-in-picture\"></iframe></body></html>";
                    }
                    else if (video_type == "vimeo")
                    {

                        // Vimeo embed with title, byline, portrait and side dock hidden, autoplay
                        // and loop, plus the Vimeo player API script.
                        html = "<html><body style=\"padding:0; margin:0;\"><iframe style=\"background-color: black;\" height=\"250px\" width=\"100%\" src=\"https://player.vimeo.com/video/" + video_code + "?title=0&byline=0&portrait=0&sidedock=0&autoplay=1&loop=1\" frameborder=\"0\" allow=\"autoplay\"></iframe>\n                <script src=\"https://player.vimeo.com/api/player.js\"></script></body></html>";
                    }
                }
                return html;
            }
        }

        public string HtmlVideoSmall
        {
            get
            {
                string html = "";

                // Same markup as HtmlVideo, with the iframe height reduced to 150px.
                if (video_code != "")
                {
                    if (video_type == "youtube")
                    {
                        html = "<html><body style=\"padding:0; margin:0;\"><iframe style=\"background-color: black;\" height=\"150px\" width=\"100%\" src=\"https://www.youtube.com/embed/" + video_code + "?autoplay=1&loop=1\" frameborder=\"0\" allow=\"accelerometer; autoplay; encrypted-media; gyroscope; picture-in-picture\"></iframe></body></html>";
                    }
                    else if (video_type == "vimeo")
                    {

                        html = "<html><body style=\"padding:0; margin:0;\"><iframe style=\"background-color: black;\" height=\"150px\" width=\"100%\" src=\"https://player.vimeo.com/video/" + video_code + "?title=0&byline=0&portrait=0&sidedock=0&autoplay=1&loop=1\" frameborder=\"0\" allow=\"autoplay\"></iframe>\n                <script src=\"https://player.vimeo.com/api/player.js\"></script></body></html>";
                    }
                }
                return html;
            }
        }


    }
}
