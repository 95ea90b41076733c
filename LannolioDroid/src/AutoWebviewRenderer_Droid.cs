/*
 * Renders the shared AutoWebView on Android and fits its height to the loaded page. Whenever an
 * element property changes, the renderer installs a fresh web client if the element differs from
 * the one the current client was made for. After each page load that client removes the body's
 * margin and padding with JavaScript and makes the element's background transparent. It then waits
 * for the native view to report a content height and copies it into the element's HeightRequest.
 */
using System;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Widget;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Application = Android.App.Application;
using Color = Xamarin.Forms.Color;
using View = Android.Views.View;
using Lannolio.Views;
using Android.Webkit;

[assembly: ExportRenderer(typeof(Lannolio.Views.AutoWebView), typeof(Lannolio.Droid.AutoWebviewRenderer_Droid))]

namespace Lannolio.Droid
{
    public class AutoWebviewRenderer_Droid : Xamarin.Forms.Platform.Android.WebViewRenderer
    {
     
       
        
            public AutoWebviewRenderer_Droid(Android.Content.Context context) : base(context)
            {
                
                
            }

        /// <summary>
        /// The element the current ExtendedWebViewClient was built for; comparing it with Element
        /// keeps a new client from being made on every property change.
        /// </summary>
        AutoWebView clientElement;

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            
            // One client for each element the renderer shows, not one for each property change.
            if (clientElement != Element)
                Control.SetWebViewClient(new ExtendedWebViewClient(clientElement = Element as AutoWebView));


        }

        private class ExtendedWebViewClient : WebViewClient
        {
                
            private AutoWebView xwebView;

            public ExtendedWebViewClient(AutoWebView webView) 
                {
                    xwebView = webView;
                }
            /// <summary>
            /// The method awaits, so the height check runs after the load callback has returned
            /// control, and base.OnPageFinished runs only once polling ends.
            /// </summary>
            public override async void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                    
                if (xwebView != null)
                {
                
                    string script = "document.body.style.margin='0';document.body.style.padding = '0'";
                    view.EvaluateJavascript(script, null);
                    xwebView.BackgroundColor = Xamarin.Forms.Color.Transparent;

                        int time = 10;
                        // Polls at most 10 times, 100 ms apart: a page reporting height 0 is
                        // waited on for about one second, after which HeightRequest is set to 0.
                        while (view.ContentHeight == 0 && time-- > 0)
                        {
                            await System.Threading.Tasks.Task.Delay(100);
                        }

                        // Any exception from assigning the height is swallowed, so the base call
                        // below still runs.
                        try
                        {
                            xwebView.HeightRequest = view.ContentHeight;
                        }
                        catch { }

                    
                }
                base.OnPageFinished(view, url);
            }
        }
    }
}
