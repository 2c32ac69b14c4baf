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
            // No web API: the session the app starts fails at once.
            using (var session = AppSession.Start(withApi: false))
            {
                var screen = session.WaitFor("page: WelcomePage");
                Assert.StartsWith("page: WelcomePage", screen);
                Assert.Contains("1 button: LOGIN", screen);
                Assert.Contains("label: Don't have an account? Sign Up now", screen);

                screen = session.Do("tap 1");

                Assert.StartsWith("page: LogInPage", screen);
                Assert.Contains("entry: (Email Address)", screen);
                Assert.Contains("entry: (Password)", screen);
            }
        }
    }
}
