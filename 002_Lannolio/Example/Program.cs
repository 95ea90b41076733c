// An example caller of Lannolio on the Android stand-in: a form built with FormCreator and
// submitted, then a full sync against the server's sync feed, printing what it got.
// Run: dotnet run --project 002_Lannolio/Example -- http://127.0.0.1:5080/
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Lannolio;
using Lannolio.Controls;
using Lannolio.Data;
using SQLite;
using Xamarin.Forms;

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
            Application.SetCurrentApplication(new Appl());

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
            var sync = new Sync
            {
                PropertyToTypeDict = new Dictionary<string, Type> { { "archives", typeof(Archive) } },
                SyncAllUrl = (time, device) => server + "api/sync/all/",
                SyncModifiedUrl = (time, device) => server + "api/sync/modified/" + time + "/",
                SyncDeletedUrl = (time, device) => server + "api/sync/existing/",
                FullSyncStart = (obj, operation) => Console.WriteLine("full sync started"),
                FullSyncUpdate = (progress, operation) => Console.WriteLine($"{operation} {(double)progress:P0}"),
                FullSyncEnd = (obj, operation) => done.SetResult(true),
                DiffSyncStart = (obj, operation) => Console.WriteLine("diff sync started"),
                DiffSyncUpdate = (progress, operation) => Console.WriteLine($"{operation} {(double)progress:P0}"),
                DiffSyncEnd = (obj, operation) => done.SetResult(true),
                SyncError = (obj, operation) => done.SetResult(false),
            };
            await sync.Start();
            Console.WriteLine(await done.Task ? "sync done" : "sync failed");
            foreach (var archive in Database.Current.GetConnection().Query<Archive>("SELECT * FROM Archive"))
                Console.WriteLine("row " + archive.id + " modified " + archive.modified);
            var files = Helper.GetLocalPath("files");
            foreach (var file in Directory.GetFiles(files, "*", SearchOption.AllDirectories))
                Console.WriteLine("file " + Path.GetRelativePath(files, file));
        }
    }
}
