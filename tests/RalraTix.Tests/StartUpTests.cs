using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using HeadlessHost;
using Xunit;

namespace RalraTix.Tests
{
    /// <summary>
    /// Tests that start the app on the phone stand-in. The app's statics allow one app at a time,
    /// so every class that starts it joins this collection.
    /// </summary>
    [CollectionDefinition("Phone", DisableParallelization = true)]
    public class PhoneCollection
    {
    }

    /// <summary>
    /// Issue 7: the app starts on the phone and shows the welcome page, from which LOGIN opens the
    /// login page.
    /// </summary>
    [Collection("Phone")]
    public class StartUpTests
    {
        [Fact]
        public void WelcomePageShowsAndLoginOpensTheLoginPage()
        {
            var home = Path.Combine(Path.GetTempPath(), "ralratix-" + Guid.NewGuid().ToString("N"));
            try
            {
                using (var phone = Phone.Start(new Dictionary<string, string> { { "api.endpoint", UnusedEndpoint() } }, home))
                {
                    var screen = phone.WaitFor("page: WelcomePage", TimeSpan.FromSeconds(10));
                    Assert.StartsWith("page: WelcomePage", screen);
                    Assert.Contains("1 button: LOGIN", screen);
                    Assert.Contains("label: Don't have an account? Sign Up now", screen);

                    screen = phone.Do("tap 1");

                    Assert.StartsWith("page: LogInPage", screen);
                    Assert.Contains("entry: (Email Address)", screen);
                    Assert.Contains("entry: (Password)", screen);
                }
            }
            finally
            {
                if (Directory.Exists(home))
                    Directory.Delete(home, true);
            }
        }

        /// <summary>
        /// A local address nothing listens on, so the session the app starts fails at once.
        /// </summary>
        private static string UnusedEndpoint()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port + "/api/";
        }
    }
}
