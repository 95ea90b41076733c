using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.OS;
using Lannolio;
using Lannolio.Controls;
using Lannolio.Data;
using Lannolio.Device;
using Lannolio.Droid;
using Lannolio.Views;
using Plugin.Settings;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Tests
{
    public class LannolioDroidTests
    {
        public class Row
        {
            [PrimaryKey]
            public string id { get; set; }
            public string name { get; set; }
        }

        class RowDatabase : Database
        {
            public int Version = 1;
            public readonly List<(int, int)> Migrations = new List<(int, int)>();
            public override int DatabaseVersion() => Version;
            protected override void CheckDatabaseMigrations(int db_version, int db_version_old) => Migrations.Add((db_version, db_version_old));
            public override void CreateDb() => GetConnection().CreateTable<Row>();
            public override void ResetAll() { }
        }

        [Fact]
        public void Database_creates_tables_migrates_once_a_version_and_runs_queries()
        {
            Ui.Run(async () =>
            {
                CrossSettings.Current.Remove("db_version");
                var db = new RowDatabase();
                db.CheckDatabaseUpdate();
                db.CheckDatabaseUpdate();
                db.Version = 2;
                db.CheckDatabaseUpdate();
                Assert.Equal(new[] { (1, 0), (2, 1) }, db.Migrations);
                Assert.True(File.Exists(Path.Combine(Ui.Home, "Documents", "db.db3")));

                var conn = db.GetConnection();
                conn.Query<Row>("DELETE FROM Row");
                conn.Insert(new Row { id = "a", name = "uno" });
                conn.Insert(new Row { id = "b", name = "due" });
                Assert.Equal(1, conn.Update(new Row { id = "a", name = "primo" }));
                Assert.Equal(0, conn.Update(new Row { id = "z", name = "nessuno" }));
                Assert.Equal("primo", conn.DinamicQuery<Row>("SELECT * FROM Row WHERE id = ? AND name = ?", new List<string> { "a", "primo" }).Single().name);
                Assert.Empty(conn.DinamicQuery<Row>("SELECT * FROM Row WHERE id = ? AND name = ?", new List<string> { "primo", "a" }));
                conn.Delete(new Row { id = "b" });
                Assert.Equal(new[] { "a" }, conn.Query<Row>("SELECT * FROM Row").Select(r => r.id));
            });
        }

        [Fact]
        public void Services_are_found_through_the_dependency_service()
        {
            Ui.Run(async () =>
            {
                DependencyService.Get<IToast>().ShowToast("ciao");
                Assert.Equal("ciao", Android.Widget.Toast.Shown.Last());

                var bar = DependencyService.Get<IDetachedView>();
                bar.AddView("scaricamento");
                bar.UpdateText("50%");
                Assert.Equal("50%", Google.Android.Material.Snackbar.Snackbar.Current.Text);
                bar.RemoveView();
                Assert.Null(Google.Android.Material.Snackbar.Snackbar.Current);

                var device = DependencyService.Get<IDeviceInformations>();
                Assert.Equal("9774d56d682e549c", device.Identifier());
                Assert.Equal("Android stand-in", device.Name());
                Assert.Equal(new[] { 1080, 1920 }, device.ScreenDimensions());
                Assert.Equal(Path.Combine(Ui.Home, "Documents", "x.txt"), Lannolio.Helper.GetLocalPath("x.txt"));
            });
        }

        [Fact]
        public void AutoWebView_takes_the_content_height_when_the_page_has_finished()
        {
            Ui.Run(async () =>
            {
                var view = new AutoWebView { Source = new HtmlWebViewSource { Html = "<p>uno</p>\n<p>due</p>" } };
                var renderer = (AutoWebviewRenderer_Droid)Platform.CreateRendererWithContext(view, Android.App.Application.Context);
                view.WidthRequest = 300;
                await Looper.MainLooper.WhenIdle();
                Assert.True(renderer.Control.ContentHeight > 0);
                Assert.Equal(renderer.Control.ContentHeight, view.HeightRequest);
                Assert.Equal(Color.Transparent, view.BackgroundColor);
            });
        }

        [Fact]
        public void FileView_loads_local_and_remote_files_and_reloads_on_change()
        {
            Ui.Run(async () =>
            {
                var view = new FileView { File = "/data/a b.png" };
                var web = ((FileViewRenderer_Droid)Platform.CreateRendererWithContext(view, Android.App.Application.Context)).Control;
                Assert.Contains("<img src='/data/a b.png' />", web.Data);
                Assert.Equal("file://", web.BaseUrl);

                view.File = "https://example.org/a.png?x=1&y=2";
                Assert.Contains("<img src='https://example.org/a.png?x=1&amp;y=2' />", web.Data);
                Assert.Null(web.BaseUrl);

                view.File = null;
                Assert.Equal("", web.Data);
            });
        }

        [Fact]
        public void Navigation_bar_title_gets_the_toolbar_font()
        {
            Ui.Run(async () =>
            {
                Lannolio.Droid.Helper.ToolbarFontFamily = "fonts/titolo.ttf";
                var page = new CustomNavigationPage(new ContentPage());
                var renderer = (FontNavigationPageRenderer)Platform.CreateRendererWithContext(page, Android.App.Application.Context);
                Assert.Same(page, renderer.Element);
                var bar = (Android.Views.ViewGroup)renderer.Children.Single();
                Assert.Equal("fonts/titolo.ttf", ((Android.Widget.TextView)bar.Children.Single()).Typeface.AssetPath);

                var toolbar = new AndroidX.AppCompat.Widget.Toolbar(Android.App.Application.Context);
                renderer.AddView(toolbar);
                var title = new Android.Widget.TextView(Android.App.Application.Context);
                toolbar.AddView(title);
                Assert.Equal("fonts/titolo.ttf", title.Typeface.AssetPath);
            });
        }

        [Fact]
        public void ViewCell_clears_the_list_selector_only_when_asked()
        {
            Ui.Run(async () =>
            {
                var renderer = Registrar.Registered.GetHandler<ViewCellRenderer>(typeof(ExtendedViewCell));
                var plain = new Android.Widget.ListView();
                renderer.GetCell(new ExtendedViewCell { SelectedBackgroundColor = false }, null, plain, Android.App.Application.Context);
                Assert.Null(plain.Selector);
                var cleared = new Android.Widget.ListView();
                renderer.GetCell(new ExtendedViewCell { SelectedBackgroundColor = true }, null, cleared, Android.App.Application.Context);
                Assert.Equal(Android.Resource.Color.Transparent, cleared.Selector);
            });
        }

        [Fact]
        public void ConvertFormsToNative_lays_out_the_native_view()
        {
            Ui.Run(async () =>
            {
                var native = Lannolio.Droid.Helper.ConvertFormsToNative(new BoxView { WidthRequest = 120, HeightRequest = 40 }, new Rectangle(0, 0, 120, 40));
                Assert.Equal((120, 40), (native.LayoutParameters.Width, native.LayoutParameters.Height));
                Assert.Equal((120, 40), (native.Width, native.Height));
                native = Lannolio.Droid.Helper.ConvertFormsToNative(new BoxView(), new Rectangle(0, 0, 120, 40));
                Assert.Equal((120, 40), (native.Width, native.Height));
            });
        }
    }
}
