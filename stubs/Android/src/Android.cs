// Plain stand-in of the Android OS and its UI toolkit (Mono.Android, AndroidX, Material): only
// the members LannolioDroid calls, with just enough behaviour for its code to run. The device's
// values (its id, name and screen) are fixed here.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.Content
{
    public class Context
    {
        public ContentResolver ContentResolver { get; } = new ContentResolver();
        public virtual Context ApplicationContext => App.Application.Context;
        public AssetManager Assets { get; } = new AssetManager();
    }

    public class ContentResolver
    {
    }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
    }

    public class Resources
    {
        public static Resources System { get; } = new Resources();
        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920 };
    }
}

namespace Android.Content.Pm
{
    // Imported by LannolioDroid's UpdateApp; none of its members are called.
    public class PackageManager
    {
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int WidthPixels;
        public int HeightPixels;
    }
}

namespace Android.App
{
    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            public static string GetString(ContentResolver resolver, string name) => name == AndroidId ? "9774d56d682e549c" : null;
        }

        public static class System
        {
            public static string GetString(ContentResolver resolver, string name) => name == "device_name" ? "Android stand-in" : null;
        }
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Color
        {
            public const int Transparent = 17170445;
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public int Argb;
        public static readonly Color Transparent = new Color();
    }

    public class Typeface
    {
        public string AssetPath { get; private set; }

        public static Typeface CreateFromAsset(AssetManager assets, string path) => new Typeface { AssetPath = path };
    }
}

namespace Android.Views
{
    public class View
    {
        public View(Context context = null)
        {
        }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width => right - Left;
        public int Height => bottom - Top;
        int right, bottom;

        public void Layout(int l, int t, int r, int b)
        {
            Left = l;
            Top = t;
            right = r;
            bottom = b;
        }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context = null) : base(context)
        {
        }

        public class LayoutParams
        {
            public int Width, Height;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }
        }

        public readonly List<View> Children = new List<View>();
        public event EventHandler<ChildViewAddedEventArgs> ChildViewAdded;

        public void AddView(View child)
        {
            Children.Add(child);
            OnViewAdded(child);
            ChildViewAdded?.Invoke(this, new ChildViewAddedEventArgs(child));
        }

        public virtual void OnViewAdded(View child)
        {
        }
    }

    public class ChildViewAddedEventArgs : EventArgs
    {
        public ChildViewAddedEventArgs(View child) => Child = child;
        public View Child { get; }
    }

    public class Window
    {
        public const int IdContent = 16908290;
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context = null) : base(context)
        {
        }

        public Graphics.Typeface Typeface { get; set; }
    }

    public class ListView : ViewGroup
    {
        public ListView(Context context = null) : base(context)
        {
        }

        public int? Selector { get; private set; }
        public Graphics.Color? CacheColorHint { get; set; }

        public void SetSelector(int resource) => Selector = resource;
    }

    public enum ToastLength
    {
        Short,
        Long
    }

    /// <summary>
    /// Shows its text by printing it.
    /// </summary>
    public class Toast
    {
        public static readonly List<string> Shown = new List<string>();
        string text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };

        public void Show()
        {
            Shown.Add(text);
            Xamarin.Forms.Platform.Android.Screen.Out.WriteLine("(toast) " + text);
        }
    }
}

namespace Android.Webkit
{
    public interface IValueCallback
    {
    }

    public class WebSettings
    {
        public bool JavaScriptEnabled { get; set; }
        public bool BuiltInZoomControls { get; set; }
    }

    /// <summary>
    /// Keeps the data it is given and finishes loading on the main thread, telling its client; its
    /// content is as high as its lines of text.
    /// </summary>
    public class WebView : ViewGroup
    {
        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();
        public WebViewClient Client { get; private set; }
        public string BaseUrl { get; private set; }
        public string Data { get; private set; }
        public int ContentHeight { get; private set; }
        public readonly List<string> Scripts = new List<string>();

        public void SetWebViewClient(WebViewClient client) => Client = client;

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            BaseUrl = baseUrl;
            Data = data;
            ContentHeight = 0;
            Looper.MainLooper.Post(() =>
            {
                ContentHeight = string.IsNullOrEmpty(data) ? 0 : 20 * (data.Split('\n').Length + data.Length / 40);
                Client?.OnPageFinished(this, baseUrl);
            });
        }

        public void EvaluateJavascript(string script, IValueCallback resultCallback) => Scripts.Add(script);
    }

    public class WebViewClient
    {
        public virtual void OnPageFinished(WebView view, string url)
        {
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }
    }

    public class AppCompatTextView : Android.Widget.TextView
    {
        public AppCompatTextView(Context context) : base(context)
        {
        }
    }
}

namespace Google.Android.Material.Snackbar
{
    /// <summary>
    /// A bar at the bottom of the screen: printed when shown, changed or dismissed.
    /// </summary>
    public class Snackbar
    {
        public const int LengthIndefinite = -2;
        public static Snackbar Current { get; private set; }
        public string Text { get; private set; }

        public static Snackbar Make(View view, string text, int duration) => new Snackbar { Text = text };

        public void Show()
        {
            Current = this;
            Xamarin.Forms.Platform.Android.Screen.Out.WriteLine("(bar) " + Text);
        }

        public void SetText(string text)
        {
            Text = text;
            Xamarin.Forms.Platform.Android.Screen.Out.WriteLine("(bar) " + Text);
        }

        public void Dismiss()
        {
            if (Current == this)
                Current = null;
        }
    }
}
