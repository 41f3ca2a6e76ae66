/*
 * Runs sign-in flows end to end against a local web server started once by the static constructor
 * and reached through FBAPPS_URL. Each test clears PlayerPrefs, launches the game with FB_USER and
 * GPG_USER set, presses buttons, advances the engine clock and checks the profile, panels, saved
 * "social" choice, user id and stats. A second Launch in the same test keeps PlayerPrefs, so it
 * checks automatic sign-in from the saved choice.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SignInTests
{
    // The web server stand-in, on a loopback port of the tests' own, with its shipped data files.
    static SignInTests()
    {
        // Binding port 0 makes the OS pick a free port, which is read back and released so the web
        // server can bind it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        WebServer.Start(port, AppContext.BaseDirectory);
        Environment.SetEnvironmentVariable("FBAPPS_URL", "http://127.0.0.1:" + port);
    }

    /// <summary>
    /// A null user makes that provider's sign-in return nothing, as in the cancelled case.
    /// </summary>
    static void Launch(string facebookUser, string googleUser)
    {
        Environment.SetEnvironmentVariable("FB_USER", facebookUser);
        Environment.SetEnvironmentVariable("GPG_USER", googleUser);
        Play.Game();
    }

    static string Name() => Scene.named["Name"].GetComponent<InputField>().text;

    [Fact]
    public void FacebookSignInFillsTheProfileAndStatsAndTheNextLaunchSignsInByItself()
    {
        PlayerPrefs.DeleteAll();
        // The level 3.7 reads the same where the decimal separator is a comma.
        CultureInfo was = CultureInfo.CurrentCulture;
        // The culture is switched only around launch and sign-in, and restored before the asserts.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Launch("1001;Ann;", null);
        Play.Press("Facebook", "CallFBLogin");
        Engine.Run(0.5f);
        CultureInfo.CurrentCulture = was;
        Assert.Equal(("Ann", true, "facebook", "1001"), (Name(), Play.Shown("InvitePanel"), PlayerPrefs.GetString("social"), SuperNetwokManager.instance.userId));
        Assert.Equal(120, Scene.named["UserData"].GetComponent<getUserData>().brains);
        // The level shows its integer part: 3.7 becomes "3", not the rounded "4".
        Assert.Equal("3", Play.Text("Level"));
        // The picture's answer sends no new requests, which would show the panel again.
        Scene.named["InvitePanel"].SetActive(false);
        Engine.Run(0.2f);
        Assert.False(Play.Shown("InvitePanel"));
        // No button is pressed, so only the saved "social" choice can sign in and keep the login
        // panel hidden.
        Launch("1001;Ann;", null);
        Engine.Run(0.5f);
        Assert.Equal(("Ann", false), (Name(), Play.Shown("LoginPanel")));
    }

    [Fact]
    public void ACancelledSignInChangesNothingAndWithNoSavedChoiceTheLoginPanelShows()
    {
        PlayerPrefs.DeleteAll();
        Launch(null, null);
        Play.Press("Facebook", "CallFBLogin");
        Engine.Run(0.5f);
        Assert.Equal(("", false, false, true), (Name(), Play.Shown("InvitePanel"), PlayerPrefs.HasKey("social"), Play.Shown("LoginPanel")));
    }

    [Fact]
    public void GoogleSignInIsSavedAndANegativeLevelShowsAsZero()
    {
        PlayerPrefs.DeleteAll();
        Launch(null, "2002");
        Play.Press("GPG", "login", "true");
        Engine.Run(0.2f);
        // The negative level from the server is shown as "0".
        Assert.Equal(("google", "2002", "0"), (PlayerPrefs.GetString("social"), SuperNetwokManager.instance.userId, Play.Text("Level")));
        Launch(null, "2002");
        Engine.Run(0.5f);
        Assert.Equal(("0", false), (Play.Text("Level"), Play.Shown("LoginPanel")));
    }

    [Fact]
    public void AnUnknownUserLeavesTheStats()
    {
        PlayerPrefs.DeleteAll();
        Launch("9999;Bob;bob@mail.test", null);
        Play.Press("Facebook", "CallFBLogin");
        Engine.Run(0.5f);
        // The name and email from the sign-in are still filled, while the stats keep their
        // defaults: empty level text and 0 brains.
        Assert.Equal(("Bob", "bob@mail.test", ""), (Name(), getUserData.email, Play.Text("Level")));
        Assert.Equal(0, Scene.named["UserData"].GetComponent<getUserData>().brains);
    }

    [Fact]
    public void TheServerListHandsTheFirstSocketRowToPlay()
    {
        Launch(null, null);
        // One frame lets the server list load before the client starts.
        Engine.Frame();
        Assert.Contains("connecting to play.localhost:7701", Play.Output(() => Play.Press("Network", "StartClient")));
    }
}
