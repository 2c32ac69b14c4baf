/*
 * Checks sign-in through an AppSession: the guest session opened at start, logging in to the
 * dashboard and its menu, rejected credentials and forms, automatic sign-in on a second start, and
 * log out. Besides the screen text, state is read from the Unity container through
 * UnityResolver.Instance, which resolves the main view model and the client state holding the
 * session token.
 */
using System.Linq;
using RalraTix.Common.Interfaces;
using RalraTix.Infrastructure;
using Unity;
using Xunit;

namespace RalraTix.Tests
{
    /// <summary>
    /// Issue 8: the guest session, log in, a returning user and log out, against the web API stand-in.
    /// </summary>
    [Collection("Phone")]
    public class SignInTests
    {
        [Fact]
        public void StartOpensAGuestSessionAndLoadsTheSignUpCountries()
        {
            using (var session = AppSession.Start())
            {
                // Waiting for the welcome page lets start-up finish; by then a guest session token
                // exists and the sign-up countries are loaded without logging in.
                session.WaitFor("page: WelcomePage");
                var main = UnityResolver.Instance.Resolve<IMainViewModel>();
                Assert.True(main.IsSessionStarted);
                Assert.NotNull(UnityResolver.Instance.Resolve<IRalraTixClientState>().SessionToken);
                Assert.NotEmpty(main.CountriesUnauthenticated);
            }
        }

        [Fact]
        public void LogInLandsOnTheDashboardWithTheMenuClosedAndTheMenuGreetsTheMember()
        {
            using (var session = AppSession.Start())
            {
                Assert.StartsWith("page: DashboardPage", session.LogIn());

                var screen = session.Tap("imagebutton: hamburger");
                Assert.StartsWith("page: ContentPage \"Menu\"", screen);
                Assert.Contains("label: Hello", screen);
                Assert.Contains("label: Demo", screen);
                Assert.StartsWith("page: DashboardPage", session.Do("back"));
            }
        }

        [Fact]
        public void AWrongPasswordWarnsAndAnInvalidFormIsNotSent()
        {
            using (var session = AppSession.Start())
            {
                // A wrong password is refused with a warning, and answering it leaves the login
                // page showing.
                var screen = session.LogIn(password: "WRONG_PASSWORD");
                Assert.Contains("alert: Warning: Login Unsuccessful", screen);
                screen = session.Do("answer OK");
                Assert.StartsWith("page: LogInPage", screen);

                // A malformed email is caught on the phone: the alert mentions the email, and no
                // loading overlay appears.
                session.Type("entry: " + AppSession.Username, "not-an-email");
                screen = session.Tap("button: LOGIN");
                Assert.Contains("alert:", screen);
                Assert.Contains("email", screen.Split('\n').First(l => l.StartsWith("alert:")).ToLower());
                Assert.DoesNotContain("loading:", screen);

                session.Do("answer OK");
                session.Type("entry: not-an-email", AppSession.Username);
                // The password entry shows as asterisks; a short password is likewise refused
                // without a loading overlay.
                session.Type("entry: ****", "short");
                screen = session.Tap("button: LOGIN");
                Assert.Contains("alert:", screen);
                Assert.DoesNotContain("loading:", screen);
                Assert.StartsWith("page: LogInPage", session.Do("answer OK"));
            }
        }

        [Fact]
        public void AReturningUserIsSignedInByItself()
        {
            // The first session signs in and quits without being disposed; the second starts from
            // that earlier session and must reach the dashboard without logging in.
            var first = AppSession.Start();
            first.LogIn();
            first.Quit();

            using (var second = AppSession.Start(earlier: first))
            {
                second.WaitFor("page: DashboardPage");
                Assert.Contains("label: Demo", second.Tap("imagebutton: hamburger"));
            }
        }

        [Fact]
        public void LogOutForgetsTheSignInAndStartsANewGuestSessionInWhichTheMenuOpensAfterANewSignIn()
        {
            using (var session = AppSession.Start())
            {
                session.LogInToDashboard();
                session.Tap("imagebutton: hamburger");
                var screen = session.Tap("label: Logout");

                Assert.StartsWith("page: WelcomePage", session.WaitFor("page: WelcomePage"));
                // Log out removes the stored Username and the authentication, yet a new guest
                // session token is present straight away.
                Assert.False(Xamarin.Forms.Application.Current.Properties.ContainsKey("Username"));
                var state = UnityResolver.Instance.Resolve<IRalraTixClientState>();
                Assert.False(state.IsAuthenticated);
                Assert.NotNull(state.SessionToken);

                // The menu of the first sign-in is still subscribed to the hamburger; it must not throw.
                session.LogInToDashboard();
                screen = session.Tap("imagebutton: hamburger");
                Assert.DoesNotContain("crash:", screen);
                Assert.StartsWith("page: ContentPage \"Menu\"", screen);
                Assert.Contains("label: Hello", screen);
            }
        }
    }
}
