using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Lannolio;
using Lannolio.Network;
using Lannolio.Pages;
using Plugin.Settings;
using RestSharp;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Tests
{
    public class LannolioNetworkTests
    {
        public class Reply
        {
            public string key { get; set; }
        }

        class CallerApp : Appl
        {
            public int Unauthorized;
            public override void OnUnauthorized() => Unauthorized++;
        }

        static CallerApp Caller(string key)
        {
            var app = new CallerApp { MainPage = new ContentPage() };
            Application.SetCurrentApplication(app);
            Screen.Show(app);
            Settings.RestUrl = EchoServer.Url + "{0}";
            Settings.RestUrlBase = EchoServer.Url;
            CrossSettings.Current.AddOrUpdateValue("login_key", key);
            Rest.ResetHttpClient();
            EchoServer.Requests.Clear();
            return app;
        }

        [Fact]
        public void Get_sends_the_key_reads_json_and_logs_out_on_401()
        {
            Ui.Run(async () =>
            {
                var app = Caller("k1");
                EchoServer.Answer(200, "{\"key\": \"valore\"}");
                Assert.Equal("valore", (await Rest.Get<Reply>("api/uno/")).key);
                Assert.Equal(("/api/uno/", "Token k1"), (EchoServer.Requests[0].Path, EchoServer.Requests[0].Authorization));

                var file = Path.Combine(Ui.Home, "scaricato.bin");
                Assert.True(await Rest.GetFile("api/file/", file));
                Assert.Equal("{\"key\": \"valore\"}", File.ReadAllText(file));

                EchoServer.Answer(401, "{\"key\": \"no\"}");
                Assert.Null(await Rest.Get<Reply>("api/due/"));
                Assert.False(CrossSettings.Current.Contains("login_key"));
                Assert.Equal(1, app.Unauthorized);
                EchoServer.Answer(200, "{}");
                await Rest.Get<Reply>("api/tre/");
                Assert.Null(EchoServer.Requests.Last().Authorization);
            });
        }

        [Fact]
        public void Get_informs_the_user_offline_and_shows_the_connectivity_page_on_transport_errors()
        {
            Ui.Run(async () =>
            {
                Caller("k1");
                Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.None;
                var offline = Rest.Get<Reply>("api/uno/");
                Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.Internet;
                Assert.Null(await offline);
                Assert.Empty(EchoServer.Requests);
                Assert.Equal("Nessuna connessione a internet", Android.Widget.Toast.Shown.Last());

                Settings.RestUrl = "http://127.0.0.1:9/{0}";
                Assert.Null(await Rest.Get<Reply>("api/uno/"));
                await Ui.Until(() => Screen.Pages.OfType<ConnectivityProblemPage>().Any());
            });
        }

        [Fact]
        public void Post_sends_form_fields_and_files_through_the_authenticator()
        {
            Ui.Run(async () =>
            {
                Caller("k1");
                EchoServer.Answer(400, "{\"key\": \"errore\"}");
                var fields = new List<PostField> { new PostField { StringName = "nome", StringValue = "Anna" } };
                var reply = await Rest.Post<Reply>("api/form/", fields, client => { client.AddDefaultHeader("X-Test", "autenticato"); return client; });
                Assert.Equal("errore", reply.key);
                var sent = EchoServer.Requests.Last();
                Assert.Equal(("autenticato", "Anna"), (sent.Header, sent.Form["nome"]));
                Assert.StartsWith("application/x-www-form-urlencoded", sent.ContentType);

                fields.Add(new PostField { StringName = "foto", ByteValue = new byte[] { 1, 2, 3 } });
                await Rest.Post<Reply>("api/form/", fields, client => client);
                sent = EchoServer.Requests.Last();
                Assert.StartsWith("multipart/form-data", sent.ContentType);
                Assert.Equal(new[] { "foto:image1.png" }, sent.Files);
            });
        }

        [Fact]
        public void PostJson_and_PostRawFile_post_json_and_throw_the_servers_error()
        {
            Ui.Run(async () =>
            {
                Caller("k1");
                EchoServer.Answer(200, "{\"key\": \"ok\"}");
                Assert.Equal("ok", (await Rest.PostJson<Reply, Reply>("api/json/", new Reply { key = "inviato" })).key);
                Assert.Equal("{\"key\":\"inviato\"}", EchoServer.Requests.Last().Body);
                var file = Path.Combine(Ui.Home, "raw.bin");
                await Rest.PostRawFile("api/raw/", file, "{\"a\":1}");
                Assert.Equal(("{\"a\":1}", "{\"key\": \"ok\"}"), (EchoServer.Requests.Last().Body, File.ReadAllText(file)));

                EchoServer.Answer(400, "{\"non_field_errors\": [\"primo\", \"secondo\"]}");
                Assert.Equal("primo", (await Assert.ThrowsAsync<RestServiceException>(() => Rest.PostJson<Reply, Reply>("api/json/", new Reply()))).Message);
                Assert.Equal("primo", (await Assert.ThrowsAsync<RestServiceException>(() => Rest.PostRawFile("api/raw/", file, "{}"))).Message);
            });
        }

        [Fact]
        public void SyncRest_succeeds_on_200_and_201_only_and_logs_out_on_401()
        {
            Ui.Run(async () =>
            {
                var app = Caller("k1");
                var fields = new List<PostField> { new PostField { StringName = "nome", StringValue = "Anna" } };
                foreach (var (status, success) in new[] { (200, true), (201, true), (500, false) })
                {
                    EchoServer.Answer(status, "");
                    Assert.Equal(success, await SyncRest.Post(EchoServer.Url, "api/sync/", fields));
                    Assert.Equal(success, await SyncRest.PostJson(EchoServer.Url + "{0}", "api/sync/", new { nome = "Anna" }));
                }
                Assert.StartsWith("multipart/form-data", EchoServer.Requests[0].ContentType);
                Assert.Equal("{\"nome\":\"Anna\"}", EchoServer.Requests[1].Body);

                CrossSettings.Current.AddOrUpdateValue("login_key", "k2");
                EchoServer.Answer(401, "");
                Assert.False(await SyncRest.Post(EchoServer.Url, "api/sync/", fields));
                Assert.Equal("Token k2", EchoServer.Requests.Last().Authorization);
                Assert.False(CrossSettings.Current.Contains("login_key"));
                Assert.Equal(1, app.Unauthorized);
            });
        }
    }
}
