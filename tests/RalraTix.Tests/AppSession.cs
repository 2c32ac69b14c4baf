using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using HeadlessHost;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalraTix.Tests
{
    /// <summary>
    /// The app on the phone stand-in against a fresh web API stand-in on a free loopback port, with
    /// its own properties folder. Tests tap through it by the text on screen, as a user would.
    /// </summary>
    public sealed class AppSession : IDisposable
    {
        public const string Username = "mail@crewportal.example";
        public const string Password = "DEMO_PASSWORD";

        private static readonly HttpClient Http = new HttpClient();

        public WebApplication Api { get; private set; }
        public Phone Phone { get; private set; }
        public string Endpoint { get; private set; }
        public string Home { get; private set; }

        /// <summary>
        /// Starts the API (unless withApi is false) and the app; settings override App.config keys.
        /// A home folder from an earlier session keeps its stored sign-in.
        /// </summary>
        public static AppSession Start(bool withApi = true, IDictionary<string, string> settings = null, AppSession earlier = null)
        {
            var session = new AppSession
            {
                Home = earlier?.Home ?? Path.Combine(Path.GetTempPath(), "ralratix-" + Guid.NewGuid().ToString("N")),
                Api = earlier?.Api ?? (withApi ? RalraTixApi.ApiServer.Start("http://127.0.0.1:0") : null)
            };
            session.Endpoint = session.Api != null ? session.Api.Urls.First() + "/api/" : "http://127.0.0.1:9/api/";
            var all = new Dictionary<string, string> { { "api.endpoint", session.Endpoint } };
            foreach (var pair in settings ?? new Dictionary<string, string>())
                all[pair.Key] = pair.Value;
            session.Phone = Phone.Start(all, session.Home);
            return session;
        }

        /// <summary>
        /// From the welcome page: LOGIN, the sample member's email and password, LOGIN; waits for the dashboard.
        /// </summary>
        public string LogIn(string username = Username, string password = Password)
        {
            Phone.WaitFor("page: WelcomePage", TimeSpan.FromSeconds(10));
            Tap("button: LOGIN");
            Type("(Email Address)", username);
            Type("(Password)", password);
            return Tap("button: LOGIN");
        }

        /// <summary>Logs in and waits for the dashboard.</summary>
        public string LogInToDashboard()
        {
            LogIn();
            return Phone.WaitFor("page: DashboardPage", TimeSpan.FromSeconds(10));
        }

        public string Do(string command)
        {
            return Phone.Do(command);
        }

        /// <summary>The number of the first element whose screen line contains text.</summary>
        public int Find(string text, string screen = null)
        {
            var line = (screen ?? Phone.Screen).Split('\n').Select(l => l.Trim())
                .FirstOrDefault(l => char.IsDigit(l.FirstOrDefault()) && l.Contains(text));
            Assert.True(line != null, "No element '" + text + "' on screen:\n" + Phone.Screen);
            return int.Parse(line.Substring(0, line.IndexOf(' ')));
        }

        public string Tap(string text) => Do("tap " + Find(text));

        public string Type(string text, string value) => Do("type " + Find(text) + " " + value);

        public string Pick(string text, string item) => Do("pick " + Find(text) + " " + item);

        public string WaitFor(string text, int seconds = 10) => Phone.WaitFor(text, TimeSpan.FromSeconds(seconds));

        /// <summary>
        /// Posts an action to the API stand-in as the app would, with the sample member's own login, and
        /// returns the reply's data: for checking what the server now holds.
        /// </summary>
        public JToken Ask(string action, object data)
        {
            var token = (string)JObject.Parse(Send("MemberLogin", new { username = Username, password = Md5(Password) }, null)["header"].ToString())["token"];
            return Send(action, data, token)["data"];
        }

        private JObject Send(string action, object data, string token)
        {
            var body = JsonConvert.SerializeObject(new { header = new { token }, data = JsonConvert.SerializeObject(data) });
            var reply = Http.PostAsync(Endpoint + action, new StringContent(body, Encoding.UTF8, "application/json")).Result;
            return JObject.Parse(reply.Content.ReadAsStringAsync().Result);
        }

        private static string Md5(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }

        /// <summary>Closes the app only, keeping the API and the home folder, as when the user quits.</summary>
        public void Quit()
        {
            Phone.Dispose();
        }

        public void Dispose()
        {
            Phone.Dispose();
            Api?.StopAsync().Wait();
            if (Directory.Exists(Home))
                Directory.Delete(Home, true);
        }
    }
}
