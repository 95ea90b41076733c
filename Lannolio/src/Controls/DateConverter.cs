/*
 * Turns a bound DateTime or date string into day/month/year text for display; converting back
 * always yields null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Lannolio.Controls
{
    public class DateConverter : IValueConverter
    {
    
        public DateConverter()
        {
            
        }

        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {

            if(value is DateTime){
                return ((DateTime)value).ToString("dd/MM/yyyy");
            }else{
                // Any value that is not a DateTime is cast to string and parsed with the current
                // culture's rules, so other value types throw.
                return DateTime.Parse((String)value).ToString("dd/MM/yyyy");
            }
        }

        public object ConvertBack(object value, Type targetType, 
            object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
