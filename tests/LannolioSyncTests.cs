using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Lannolio;
using Lannolio.Data;
using Plugin.Settings;
using Xunit;

namespace Tests
{
    public class Upload : SyncableUploadFile
    {
        public string Name { get; set; } = "Anna";
        public bool Confirmed { get; set; } = true;
        public DateTime Day { get; set; } = new DateTime(2026, 3, 5);
        public int Guests { get; set; } = 2;
        public double Price { get; set; } = 2.5;
        public string GetFilePath() => "/data/foto.png";
        public string GetFieldName() => "foto";
    }

    public class LannolioSyncTests
    {
        static JsonObject Row(string id, DateTime modified, params (string name, string text)[] files) => new JsonObject
        {
            ["id"] = id, ["modified"] = modified.ToString("o"),
            ["files"] = new JsonObject(files.Select(f => new KeyValuePair<string, JsonNode>(f.name, f.text))),
        };

        static void Feed(params JsonObject[] rows)
        {
            var data = Phone.Data();
            data["sync"] = new JsonArray(rows);
            Phone.WriteData(data);
        }

        static string Files => Helper.GetLocalPath("") + "/files/";

        static (Sync sync, List<string> events, List<double> progress) NewSync(string feed)
        {
            var events = new List<string>();
            var progress = new List<double>();
            var sync = new Sync
            {
                PropertyToTypeDict = new Dictionary<string, Type> { { "archives", typeof(Example.Archive) } },
                SyncAllUrl = (time, device) => feed + "api/sync/all/",
                SyncModifiedUrl = (time, device) => feed + "api/sync/modified/" + time + "/",
                SyncDeletedUrl = (time, device) => feed + "api/sync/existing/",
                FullSyncStart = (o, op) => events.Add("full start"),
                FullSyncUpdate = (p, op) => progress.Add((double)p),
                FullSyncEnd = (o, op) => events.Add("full end"),
                DiffSyncStart = (o, op) => events.Add("diff start"),
                DiffSyncUpdate = (p, op) => progress.Add((double)p),
                DiffSyncEnd = (o, op) => events.Add("diff end"),
                SyncError = (o, op) => events.Add("error"),
            };
            return (sync, events, progress);
        }

        static void Reset()
        {
            Database.Current = new Example.ExampleDatabase();
            Database.Current.CheckDatabaseUpdate();
            Directory.CreateDirectory(Files);
            Sync.ResetAll("last_sync", "all.json", "all_updated.json", "all_deleted.json");
        }

        static List<string> Rows() => Database.Current.GetConnection().Query<Example.Archive>("SELECT * FROM Archive ORDER BY id").Select(a => a.id).ToList();

        [Fact]
        public void Full_sync_then_diff_sync_bring_rows_and_files()
        {
            Ui.Run(async () =>
            {
                Reset();
                var past = DateTime.UtcNow.AddDays(-1);
                Feed(Row("a", past, ("a.txt", "uno"), ("../fuori.txt", "no")), Row("b", past, ("b/b.txt", "due")));
                var (sync, events, progress) = NewSync(Phone.ServerUrl);
                await sync.Start();
                await Ui.Until(() => events.Contains("full end"));
                Assert.Equal(new[] { "full start", "full end" }, events);
                Assert.Equal(new[] { "a", "b" }, Rows());
                Assert.Equal("uno", File.ReadAllText(Files + "a.tgz_extract/a.txt"));
                Assert.Equal("due", File.ReadAllText(Files + "b.tgz_extract/b/b.txt"));
                Assert.False(File.Exists(Files + "fuori.txt") || File.Exists(Files + "a.tgz"));
                Assert.All(progress, p => Assert.InRange(p, 0, 1));
                Assert.NotEqual("", CrossSettings.Current.GetValueOrDefault("last_sync", ""));

                var future = DateTime.UtcNow.AddHours(1);
                Feed(Row("a", future, ("a.txt", "uno nuovo")), Row("c", future, ("c.txt", "tre")));
                events.Clear();
                await sync.Start();
                await Ui.Until(() => events.Count > 1);
                Assert.Equal(new[] { "diff start", "diff end" }, events);
                Assert.Equal(new[] { "diff start", "diff end" }, events);
                Assert.Equal(new[] { "a", "c" }, Rows());
                Assert.Equal("uno nuovo", File.ReadAllText(Files + "a.tgz_extract/a.txt"));
                Assert.Equal("tre", File.ReadAllText(Files + "c.tgz_extract/c.txt"));

                var lastSync = CrossSettings.Current.GetValueOrDefault("last_sync", "");
                var (offline, failed, _) = NewSync(Phone.ServerUrl + "missing/");
                await offline.Start();
                Assert.Equal(new[] { "diff start", "error" }, failed);
                Assert.Equal(lastSync, CrossSettings.Current.GetValueOrDefault("last_sync", ""));

                Sync.ResetAll("last_sync", "all.json", "all_updated.json", "all_deleted.json");
                Assert.Empty(Rows());
                Assert.False(Directory.Exists(Files));
                Assert.Equal("", CrossSettings.Current.GetValueOrDefault("last_sync", "x"));
            });
        }

        [Fact]
        public void Failing_download_or_bad_feed_raises_SyncError()
        {
            Ui.Run(async () =>
            {
                Reset();
                var (sync, events, _) = NewSync(Phone.ServerUrl + "missing/");
                await sync.Start();
                Assert.Equal(new[] { "full start", "error" }, events);

                Reset();
                EchoServer.Answer(200, "{\"total\": 1, \"archives\": [ {\"id\": ");
                (sync, events, _) = NewSync(EchoServer.Url);
                await sync.Start();
                Assert.Equal(new[] { "full start", "error" }, events);
            });
        }

        [Fact]
        public void Objects_become_post_fields_and_json_posts()
        {
            Ui.Run(async () =>
            {
                var fields = Sync.FromObjToPostFieldList(new Upload());
                Assert.Equal(new[] { "foto=/data/foto.png", "Name=Anna", "Confirmed=1", "Day=03/05/2026 00:00:00", "Guests=2", "Price=2.5" },
                    fields.Select(f => f.StringName + "=" + (f.StringValue ?? f.PathValue)));

                EchoServer.Answer(201, "");
                Assert.True(await Sync.SendJsonObj(EchoServer.Url + "{0}", "api/upload/", new Upload { Guests = 3 }));
                Assert.Contains("\"Guests\":3", EchoServer.Requests.Last().Body);
            });
        }
    }
}
