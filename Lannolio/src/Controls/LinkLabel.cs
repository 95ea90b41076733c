/*
 * Blue label that, when tapped, opens its text as a web address, an e-mail or a phone call through
 * Device.OpenUri.
 */
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Lannolio.Controls
{
    public class LinkLabel: Label
    {
        public LinkLabel()
        {
            TextColor = Color.Blue;
            GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    // Null text is treated as empty, which then matches none of the cases and
                    // opens nothing.
                    if (Text == null)
                        Text = "";
                    string address = null;

                    if (Text.Contains("://"))
                    {
                        address = Text;
                    }
                    else if (Text.Contains("@"))
                    {
                        address = "mailto:" + Text;
                    }
                    else
                    {
                        // Spaces and dots are stripped, and the rest must be an optional leading +
                        // followed by digits only; e.g. "12 34.56" becomes "tel:123456". Any other
                        // text opens nothing.
                        String phonenumber = Text;
                        phonenumber = phonenumber.Replace(" ", "");
                        phonenumber = phonenumber.Replace(".", "");
                        Regex r = new Regex("^(\\+?[0-9]+)$");
                        Match m = r.Match(phonenumber);
                        if (m.Success)
                            address = "tel:" + phonenumber;          
                    }
                    if (address != null)
                    {
                        // Malformed addresses and failures to open are ignored.
                        try
                        {
                            Xamarin.Forms.Device.OpenUri(new Uri(address));
                        }
                        catch (Exception)
                        {
                            
                        }
                    }
                })
            });
        }

    }
}
