// Replacement for the app's server (https://lights.example/, Django REST style), which can't be
// had here: a small ASP.NET Core server bound to 127.0.0.1 that computes each answer from a JSON
// data file (setting "data", read on each request) and keeps its users in memory.
// Run: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 --data stubs/Server/sample.json
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Formats.Tar;
using System.IO.Compression;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Server
{
    public static class Server
    {
        static readonly ConcurrentDictionary<string, (string password, string email, string key)> users = new ConcurrentDictionary<string, (string, string, string)>();

        public static void Main(string[] args) => Build(args).Run();

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            if (builder.Configuration["urls"] == null)
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            var dataPath = builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "sample.json");
            var app = builder.Build();

            JsonObject Data() => JsonNode.Parse(File.ReadAllText(dataPath)).AsObject();
            JsonArray Items(JsonObject data, string name) => data[name]?.AsArray() ?? new JsonArray();

            JsonObject City(JsonObject data, int id) => (JsonObject)Items(data, "cities").FirstOrDefault(c => (int)c["id"] == id);

            JsonObject CityJson(JsonNode city) => new JsonObject
            {
                ["id"] = (int)city["id"], ["title"] = (string)city["title"], ["latitude"] = (string)city["latitude"],
                ["longitude"] = (string)city["longitude"], ["radius"] = (int?)city["radius"] ?? 0, ["position"] = null,
                ["created"] = "2020-01-01T00:00:00", ["modified"] = "2020-01-01T00:00:00",
            };

            DateTime? Date(JsonNode node, string name) => node[name] == null ? (DateTime?)null : DateTime.Parse((string)node[name]);

            JsonObject EventJson(JsonObject data, JsonNode e) => new JsonObject
            {
                ["id"] = (int)e["id"], ["city"] = CityJson(City(data, (int)e["city"])),
                ["start_datetime"] = e["start"]?.DeepClone(), ["end_datetime"] = e["end"]?.DeepClone(),
                ["image"] = e["image"]?.DeepClone(), ["online"] = true, ["owner"] = null,
                ["latitude"] = e["latitude"]?.DeepClone(), ["longitude"] = e["longitude"]?.DeepClone(), ["link"] = e["link"]?.DeepClone(),
                ["video_type"] = null, ["video_code"] = "", ["translations"] = e["translations"]?.DeepClone(),
                ["created"] = "2020-01-01T00:00:00", ["modified"] = "2020-01-01T00:00:00",
            };

            JsonArray Events(JsonObject data, Func<JsonNode, bool> filter) =>
                new JsonArray(Items(data, "events").Where(filter).Select(e => (JsonNode)EventJson(data, e)).ToArray());

            JsonObject PoiJson(JsonNode p) => new JsonObject
            {
                ["id"] = (int)p["id"], ["category"] = (string)p["category"], ["start_datetime"] = null, ["end_datetime"] = null,
                ["image"] = p["image"]?.DeepClone(), ["online"] = true, ["link"] = p["link"]?.DeepClone(),
                ["latitude"] = (double)p["latitude"], ["longitude"] = (double)p["longitude"], ["radius"] = (int?)p["radius"] ?? 0,
                ["has_borghi"] = (p["borghi"]?.AsArray().Count ?? 0) > 0, ["video_type"] = null, ["video_code"] = "",
                ["translations"] = p["translations"]?.DeepClone(), ["created"] = "2020-01-01T00:00:00", ["modified"] = "2020-01-01T00:00:00",
            };

            JsonNode Poi(JsonObject data, int id) => Items(data, "pois").FirstOrDefault(p => (int)p["id"] == id);

            JsonArray Pois(IEnumerable<JsonNode> pois) => new JsonArray(pois.Select(p => (JsonNode)PoiJson(p)).ToArray());

            JsonObject ItineraryJson(JsonObject data, JsonNode i) => new JsonObject
            {
                ["id"] = (int)i["id"], ["online"] = true, ["translations"] = i["translations"]?.DeepClone(), ["order"] = (int)i["order"],
                ["image"] = i["image"]?.DeepClone(),
                ["tappe_set"] = new JsonArray(i["stops"].AsArray().Select((stop, n) => (JsonNode)new JsonObject
                {
                    ["id"] = (int)i["id"] * 1000 + n, ["tappa"] = PoiJson(Poi(data, (int)stop)), ["order"] = n + 1, ["itinerario"] = (int)i["id"],
                    ["created"] = "2020-01-01T00:00:00", ["modified"] = "2020-01-01T00:00:00",
                }).ToArray()),
                ["created"] = "2020-01-01T00:00:00", ["modified"] = "2020-01-01T00:00:00",
            };

            JsonObject Plain(JsonNode item, params string[] names)
            {
                var result = new JsonObject { ["id"] = (int)item["id"] };
                foreach (var name in names)
                    result[name] = item[name]?.DeepClone();
                result["created"] = "2020-01-01T00:00:00";
                result["modified"] = "2020-01-01T00:00:00";
                return result;
            }

            IResult Found(JsonNode node) => node == null ? Results.NotFound(new { detail = "Not found." }) : Results.Text(node.ToJsonString(), "application/json");

            app.MapGet("/api/event/", () => Found(Events(Data(), e => true)));
            app.MapGet("/api/event_popup/", () => Found(Events(Data(), e => Date(e, "start").Value.Date <= DateTime.Today && (Date(e, "end") ?? Date(e, "start")).Value.Date >= DateTime.Today)));
            app.MapGet("/api/event_last/", () => Found(Events(Data(), e => (Date(e, "end") ?? Date(e, "start")) >= DateTime.Now)));
            app.MapGet("/api/city/", () => Found(new JsonArray(Items(Data(), "cities").Select(c => (JsonNode)CityJson(c)).ToArray())));
            app.MapGet("/api/city/{id:int}/", (int id) =>
            {
                var data = Data();
                var city = City(data, id);
                if (city == null)
                    return Found(null);
                var result = CityJson(city);
                result["event_set"] = Events(data, e => (int)e["city"] == id);
                return Found(result);
            });
            app.MapGet("/api/itinerari/", () =>
            {
                var data = Data();
                return Found(new JsonArray(Items(data, "itineraries").Select(i => (JsonNode)ItineraryJson(data, i)).ToArray()));
            });
            app.MapGet("/api/itinerario/{id:int}/", (int id) =>
            {
                var data = Data();
                var itinerary = Items(data, "itineraries").FirstOrDefault(i => (int)i["id"] == id);
                return Found(itinerary == null ? null : ItineraryJson(data, itinerary));
            });
            app.MapGet("/api/borghi/{id:int}/", (int id) =>
            {
                var data = Data();
                var poi = Poi(data, id);
                return Found(poi == null ? null : Pois((poi["borghi"]?.AsArray() ?? new JsonArray()).Select(b => Poi(data, (int)b))));
            });
            foreach (var category in new[] { "eat", "shopping", "boat" })
                app.MapGet("/api/" + category + "/", () => Found(Pois(Items(Data(), "pois").Where(p => (string)p["category"] == category))));
            app.MapGet("/api/button/", () => Found(new JsonArray(Items(Data(), "buttons").Select(b => (JsonNode)Plain(b, "link", "image", "translations")).ToArray())));
            app.MapGet("/api/section/{id:int}/", (int id) =>
            {
                var section = Items(Data(), "sections").FirstOrDefault(s => (int)s["id"] == id);
                return Found(section == null ? null : Plain(section, "image", "translations"));
            });
            app.MapGet("/api/poi_geofence/", () => Found(new JsonArray(Items(Data(), "pois").Select(p => (JsonNode)new JsonObject
            {
                ["id"] = (int)p["id"], ["radius"] = (int?)p["radius"] ?? 0, ["latitude"] = (double)p["latitude"], ["longitude"] = (double)p["longitude"],
            }).ToArray())));

            // The sync feed: archives, each a row with a string id, a modified time and a .tgz file
            // made from its "files" (name to text). Times in the URLs are Unix seconds.
            long Modified(JsonNode row) => DateTimeOffset.Parse((string)row["modified"]).ToUnixTimeSeconds();
            JsonObject Feed(HttpRequest request, Func<JsonNode, bool> filter, bool idsOnly = false)
            {
                var rows = Items(Data(), "sync").Where(filter).Select(row => (JsonNode)(idsOnly ? new JsonObject { ["id"] = (string)row["id"] } : new JsonObject
                {
                    ["id"] = (string)row["id"], ["modified"] = (string)row["modified"], ["name"] = (string)row["id"] + ".tgz",
                    ["url"] = $"{request.Scheme}://{request.Host}/api/sync/file/{(string)row["id"]}.tgz",
                })).ToArray();
                return new JsonObject { ["total"] = rows.Length, ["archives"] = new JsonArray(rows) };
            }
            app.MapGet("/api/sync/all/", (HttpRequest request) => Found(Feed(request, row => true)));
            app.MapGet("/api/sync/modified/{since:long}/", (HttpRequest request, long since) => Found(Feed(request, row => Modified(row) > since)));
            app.MapGet("/api/sync/existing/", (HttpRequest request) => Found(Feed(request, row => true, true)));
            app.MapGet("/api/sync/file/{id}.tgz", (string id) =>
            {
                var row = Items(Data(), "sync").FirstOrDefault(r => (string)r["id"] == id);
                if (row == null)
                    return Found(null);
                var archive = new MemoryStream();
                using (var gzip = new GZipStream(archive, CompressionLevel.Fastest, true))
                using (var tar = new TarWriter(gzip, TarEntryFormat.Ustar))
                    foreach (var file in row["files"].AsObject())
                        tar.WriteEntry(new UstarTarEntry(TarEntryType.RegularFile, file.Key) { DataStream = new MemoryStream(Encoding.UTF8.GetBytes((string)file.Value)) });
                return Results.File(archive.ToArray(), "application/gzip");
            });

            app.MapPost("/rest-auth/login/", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                if (users.TryGetValue(form["username"].ToString(), out var user) && user.password == form["password"].ToString())
                    return Results.Ok(new { key = user.key });
                return Results.BadRequest(new { non_field_errors = new[] { "Unable to log in with provided credentials." } });
            });
            app.MapPost("/rest-auth/registration/", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                var errors = new Dictionary<string, string[]>();
                foreach (var field in new[] { "username", "password1", "password2", "email" })
                    if (string.IsNullOrEmpty(form[field]))
                        errors[field] = new[] { "This field is required." };
                var username = form["username"].ToString();
                if (!errors.ContainsKey("username") && users.ContainsKey(username))
                    errors["username"] = new[] { "A user with that username already exists." };
                if (!errors.ContainsKey("email") && !IsEmail(form["email"]))
                    errors["email"] = new[] { "Enter a valid email address." };
                if (!errors.ContainsKey("password2") && form["password1"] != form["password2"])
                    errors["password2"] = new[] { "The two password fields didn't match." };
                if (errors.Count == 0 && !users.TryAdd(username, (form["password1"], form["email"], Guid.NewGuid().ToString("N"))))
                    errors["username"] = new[] { "A user with that username already exists." };
                return errors.Count > 0 ? Results.BadRequest(errors) : Results.Created("", new { key = users[username].key });
            });
            app.MapPost("/rest-auth/password/reset/", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                if (!IsEmail(form["email"]))
                    return Results.BadRequest(new { email = new[] { "Enter a valid email address." } });
                return Results.Ok(new { detail = "Password reset e-mail has been sent." });
            });
            return app;
        }

        static bool IsEmail(string value) => MailAddress.TryCreate(value, out var address) && address.Address == value && value.Contains('.');
    }
}
