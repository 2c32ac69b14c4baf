// Stand-in for the RalraTix web API (which can't be had here): answers POST /api/{action} in the app's envelope,
// request {"header":{"token":..},"data":"<JSON text>"} (or wrapped in "Description", or no body), reply
// {"header":"{\"token\":..}","status":200,"data":..}; failures carry a 4xx status and a ResponseError as data.
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RalraTixApi
{
    /// <summary>
    /// Starts the stand-in server: from the command line (dotnet run -- [--urls http://127.0.0.1:5080]) or in-process
    /// through Start, each started server with its own freshly seeded store.
    /// </summary>
    public class ApiServer
    {
        public static void Main(string[] args)
        {
            var index = Array.IndexOf(args, "--urls");
            var app = Start(index >= 0 && index + 1 < args.Length ? args[index + 1] : "http://127.0.0.1:5080");
            Console.WriteLine("RalraTix API stand-in listening on " + string.Join(", ", app.Urls));
            app.WaitForShutdown();
        }

        /// <summary>
        /// Builds, seeds and starts a server on url (e.g. http://127.0.0.1:0 for a free port; app.Urls then holds the
        /// bound address). Stop it with StopAsync or DisposeAsync.
        /// </summary>
        public static WebApplication Start(string url)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            var app = builder.Build();
            var store = new ApiStore();
            app.MapPost("/api/{action}", context => Answer(context, store));
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        private static async Task Answer(HttpContext context, ApiStore store)
        {
            string body;
            using (var reader = new StreamReader(context.Request.Body))
                body = await reader.ReadToEndAsync();
            var status = 200;
            string token = null;
            JToken data;
            try
            {
                var envelope = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
                envelope = envelope["Description"] as JObject ?? envelope;
                token = (string)envelope["header"]?["token"];
                var raw = envelope["data"];
                (data, token) = store.Handle((string)context.Request.RouteValues["action"], token,
                    raw?.Type == JTokenType.String ? JToken.Parse((string)raw) : raw);
            }
            catch (Exception ex)
            {
                var failure = ex as ApiStore.Failure;
                status = failure?.Status ?? 400;
                data = JObject.FromObject(new
                {
                    error = ex.Message,
                    remedy = status == 401 ? "Log in again" : status == 404 ? "Check the action name and the ids sent" : "Check the request data",
                    solution = status == 401 ? "Start a session and log in with a valid username and password"
                        : "Send the keys the action expects, with ids of stored items",
                    severity = failure?.Severity ?? 2
                });
            }
            var reply = new JObject
            {
                ["header"] = JsonConvert.SerializeObject(new JObject { ["token"] = token }),
                ["status"] = status,
                ["data"] = data
            };
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            await context.Response.WriteAsync(reply.ToString(Formatting.None));
        }
    }
}
