// An example caller of Lannolio on the Android stand-in: a form built with FormCreator and
// submitted, then a full sync against the server's sync feed, its progress in the detached view
// and a toast at the end, printing what it got; the first synced file is shown in a file view.
// Run: dotnet run --project Lannolio/Example -- http://127.0.0.1:5080/
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Lannolio;
using Lannolio.Controls;
using Lannolio.Data;
using Lannolio.Views;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Example
{
    public class Archive : SyncableDownloadFile
    {
        [PrimaryKey]
        public string id { get; set; }
        public string modified { get; set; }
        public string name { get; set; }
        public string url { get; set; }

        public string GetDownloadUrl() => url;
        public string GetName() => name;
        public bool IsTgzArchive() => name.EndsWith(".tgz");
        public bool NeedDownload(string oldFilePath, string newFilePath) => true;
    }

    public class ExampleDatabase : Database
    {
        public override int DatabaseVersion() => 1;
        protected override void CheckDatabaseMigrations(int db_version, int db_version_old) { }
        public override void CreateDb() => GetConnection().CreateTable<Archive>();
        public override void ResetAll() => GetConnection().Query<Archive>("DELETE FROM Archive");
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            // The example's own folder, as a device gives each app its own.
            Environment.SetEnvironmentVariable("HOME", Path.Combine(Path.GetTempPath(), "lannolio-example"));
            Lannolio.Droid.Helper.MainActivity = new Android.App.Activity();
            Looper.MainLooper.Run(() => Run(server)).Wait();
        }

        static async Task Run(string server)
        {
            Forms.Init(Lannolio.Droid.Helper.MainActivity, null);
            var app = new Appl();
            Application.SetCurrentApplication(app);

            var form = new FormCreator
            {
                RootSection = {
                    new FormItem { Key = "name", Name = "nome", Type = FormItemType.Text, RuleIsValid = FormRules.NotEmpty, ErrorMessage = "Obbligatorio" },
                    new FormItem { Key = "guests", Name = "ospiti", Type = FormItemType.Text, RuleIsValid = FormRules.NotEmptyNumeric, Keyboard = Keyboard.Numeric },
                },
                Button = new FormButton
                {
                    Text = "Invia",
                    Click = (valid, values) => Console.WriteLine("form " + (valid ? "valid: " : "not valid: ") + string.Join(", ", values.Select(v => v.Key + "=" + v.Value.StringValue)))
                }
            };
            var layout = new StackLayout();
            form.CreateForm("Prenotazione", layout, new ContentPage());
            while (layout.Children.Count < 3)
                await Task.Delay(10);
            var entries = layout.Descendants().OfType<Entry>().ToList();
            var send = layout.Descendants().OfType<Button>().Single();
            ((IButtonController)send).SendClicked();
            entries[0].Text = "Anna";
            entries[1].Text = "2,5";
            ((IButtonController)send).SendClicked();

            Database.Current = new ExampleDatabase();
            Database.Current.CheckDatabaseUpdate();
            var done = new TaskCompletionSource<bool>();
            var bar = DependencyService.Get<IDetachedView>();
            var sync = new Sync
            {
                PropertyToTypeDict = new Dictionary<string, Type> { { "archives", typeof(Archive) } },
                SyncAllUrl = (time, device) => server + "api/sync/all/",
                SyncModifiedUrl = (time, device) => server + "api/sync/modified/" + time + "/",
                SyncDeletedUrl = (time, device) => server + "api/sync/existing/",
                FullSyncStart = (obj, operation) => bar.AddView("full sync started"),
                FullSyncUpdate = (progress, operation) => bar.UpdateText($"{operation} {(double)progress:P0}"),
                FullSyncEnd = (obj, operation) => done.SetResult(true),
                DiffSyncStart = (obj, operation) => bar.AddView("diff sync started"),
                DiffSyncUpdate = (progress, operation) => bar.UpdateText($"{operation} {(double)progress:P0}"),
                DiffSyncEnd = (obj, operation) => done.SetResult(true),
                SyncError = (obj, operation) => done.SetResult(false),
            };
            await sync.Start();
            var synced = await done.Task;
            bar.RemoveView();
            DependencyService.Get<IToast>().ShowToast(synced ? "sync done" : "sync failed");
            foreach (var archive in Database.Current.GetConnection().Query<Archive>("SELECT * FROM Archive"))
                Console.WriteLine("row " + archive.id + " modified " + archive.modified);
            var files = Helper.GetLocalPath("files");
            var syncedFiles = Directory.GetFiles(files, "*", SearchOption.AllDirectories);
            foreach (var file in syncedFiles)
                Console.WriteLine("file " + Path.GetRelativePath(files, file));

            var fileView = new FileView { File = syncedFiles.First() };
            app.MainPage = new CustomNavigationPage(new ContentPage { Title = "File", Content = fileView });
            Screen.Show(app);
            await Looper.MainLooper.WhenIdle();
            Console.WriteLine("file view shows: " + ((Lannolio.Droid.FileViewRenderer_Droid)Platform.GetRenderer(fileView)).Control.Data);
        }
    }
}
