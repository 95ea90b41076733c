/*
 * Itinerary data: an itinerary holds a title and text in two languages plus its list of stops.
 * Each stop links a POI to an itinerary by numeric id and carries an order value.
 */
using System;
using System.Collections.Generic;

namespace ZenneRen.Models
{
	public class ItinerarioTranslation
	{
		public string text { get; set; }
		public string title { get; set; }
	}

	/// <summary>
	/// Stop entry whose tappa is a full POI object, while itinerario holds only the itinerary's
	/// integer id.
	/// </summary>
	public class Tappa
    {
        public int id { get; set; }
        public POI tappa { get; set; }
        public int order { get; set; }
        public int itinerario { get; set; }
        public DateTime created { get; set; }
        public DateTime modified { get; set; }
    }

    public class Itinerario
    {
        public int id { get; set; }
        public bool online { get; set; }
        public Translation<ItinerarioTranslation> translations { get; set; }
        public int order { get; set; }
        public string image { get; set; }
        public List<Tappa> tappe_set { get; set; }
        public DateTime created { get; set; }
        public DateTime modified { get; set; }

        public string Title
        {
            get
            {
                // Neither language falls back to the other, and a missing title gives an empty
                // string.
                if (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "it")
                    return translations?.it?.title ?? "";
                else
                    return translations?.en?.title ?? "";
            }
        }

        public string HtmlText
        {
            get
            {
                // A missing text formats as an empty span, since string.Format writes null
                // arguments as empty.
                if (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "it")
                    return string.Format("<span id='content' style=\"font-family: 'Helvetica';\">{0}</span>", translations?.it?.text);
                else
                {
                    return string.Format("<span id='content' style=\"font-family: 'Helvetica';\">{0}</span>", translations?.en?.text);
                }
            }
        }
    }
}
