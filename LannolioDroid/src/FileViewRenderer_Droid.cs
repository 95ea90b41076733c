/*
 * Shows a file, such as an image, inside a native Android WebView for the FileView element. On an
 * element change it creates a JavaScript-enabled WebView once and turns on zoom. It then hands the
 * element the reloadView callback and loads the element's File path. reloadView wraps a path in an
 * HTML img tag scaled to fit the width, or loads an empty page when the path is null.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Webkit;
using Lannolio.Controls;
using Lannolio.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using Lannolio.Views;

[assembly: ExportRenderer(typeof(Lannolio.Views.FileView), typeof(Lannolio.Droid.FileViewRenderer_Droid))]

namespace Lannolio.Droid
{
	public class FileViewRenderer_Droid : ViewRenderer<FileView, global::Android.Webkit.WebView>
	{

        Context _context;

        string filePath;

		public FileViewRenderer_Droid(Context context) : base(context) {
			_context = context;
		}

		protected override void OnElementChanged(ElementChangedEventArgs<FileView> e)
		{
			base.OnElementChanged(e);

			if (Control == null)
			{

				global::Android.Webkit.WebView webView = new Android.Webkit.WebView(_context);
				webView.Settings.JavaScriptEnabled = true;
				SetNativeControl(webView);
			}

			if (e.NewElement != null)
			{

                    Control.Settings.BuiltInZoomControls = true;

                    filePath = e.NewElement.File;                    
                    // Shared code calls this delegate to show another path without replacing the
                    // renderer.
                    e.NewElement.FileViewReloadView = reloadView;
                    reloadView(filePath);
                
				
			}
		}

        

        private void reloadView(string file_path) {


            // Guards calls made through the element's delegate before a native control exists.
            if (Control == null)
                return;

           

            if (file_path == null)
            {
                Control.LoadDataWithBaseURL(null, "", "text/html", "UTF-8", null);
                return;
            }
            string baseUrl = null;
            if (!file_path.Contains("://"))
                baseUrl = "file://";

            // HtmlEncode escapes quotes and angle brackets, so a path cannot end the src attribute
            // early.
            var imageTag = "<style>img{display: inline;height: auto;max-width: 100%;max-height: 100%;}</style><img src='" + System.Net.WebUtility.HtmlEncode(file_path) + "' />";


            Control.LoadDataWithBaseURL(baseUrl, imageTag, "text/html", "UTF-8", null);
            

        }




    }
}
