using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

namespace Tests
{
    /// <summary>
    /// A server the Lannolio tests run: it keeps each request and answers with Reply.
    /// </summary>
    public static class EchoServer
    {
        public class Request
        {
            public string Path, Authorization, Header, ContentType, Body;
            public Dictionary<string, string> Form = new Dictionary<string, string>();
            public List<string> Files = new List<string>();
        }

        public static readonly List<Request> Requests = new List<Request>();
        public static (int status, byte[] body) Reply = (200, new byte[0]);
        public static readonly string Url;

        static EchoServer()
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            var app = builder.Build();
            app.Run(async context =>
            {
                var request = new Request
                {
                    Path = context.Request.Path, Authorization = context.Request.Headers.Authorization,
                    Header = context.Request.Headers["X-Test"], ContentType = context.Request.ContentType,
                };
                if (context.Request.HasFormContentType)
                {
                    var form = await context.Request.ReadFormAsync();
                    request.Form = form.ToDictionary(f => f.Key, f => f.Value.ToString());
                    request.Files = form.Files.Select(f => f.Name + ":" + f.FileName).ToList();
                }
                else
                    request.Body = await new StreamReader(context.Request.Body).ReadToEndAsync();
                lock (Requests)
                    Requests.Add(request);
                context.Response.StatusCode = Reply.status;
                await context.Response.Body.WriteAsync(Reply.body);
            });
            app.StartAsync().Wait();
            Url = app.Urls.First() + "/";
        }

        public static void Answer(int status, string body) => Reply = (status, System.Text.Encoding.UTF8.GetBytes(body));
    }
}
