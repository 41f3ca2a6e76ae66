/*
 * Checks what the player sees and the scene's side features: labels, camera follow and zoom,
 * leader movement, the menu and sound buttons, the rate prompt, interstitial ads, bloodstain
 * lifetime, zombie skins and click targeting. Tests launch with Play.Game or Scene.Steer, drive
 * input through Play.Press, Input.Hold and Input.Click, and read named scene objects or captured
 * console output.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Steer2D;
using Xunit;
using Object = UnityEngine.Object;

public class SceneTests
{
    [Fact]
    public void PlayShowsTheNewLeaderAndTheCameraFollowsAndZoomsWithTheHorde()
    {
        Play.Game();
        zombieBehaviour leader = Play.Leader();
        Engine.Frame();
        Assert.StartsWith("*", leader.name);
        Assert.Equal(new[] { "z kills: 0", "horde: 1", "brains: 0" }, new[] { "Kills", "Horde", "Brains" }.Select(Play.Text));
        // The camera sits 10 units above the leader on y.
        Assert.Equal(leader.transform.position + new Vector3(0, 10, 0), Camera.main.transform.position);
        leader.hordemembers = 16;
        Engine.Run(5);
        // With 16 members the size must settle between 8.9 and 9 after five seconds.
        Assert.InRange(Camera.main.orthographicSize, 8.9f, 9f);
    }

    [Fact]
    public void TheLeaderMovesAlongTheHeldAxisAtItsMotorsSpeed()
    {
        Play.Game();
        zombieBehaviour leader = Play.Leader();
        Vector3 start = leader.transform.position;
        Input.Hold("Horizontal", 1);
        Engine.Run(2);
        // Holding Horizontal at 1 for 2 seconds moves 5.8 to 6 units along x, about 3 a second,
        // leaving z untouched.
        Assert.InRange(leader.transform.position.x - start.x, 5.8f, 6f);
        Assert.Equal(start.z, leader.transform.position.z);
    }

    [Fact]
    public void ADedicatedServerLooksDownOnTheWholeMap()
    {
        Play.Game(true);
        Engine.Frame();
        Assert.Equal(40, Camera.main.orthographicSize);
        Assert.Equal(new Vector3(0, 40, 0), Camera.main.transform.position);
    }

    [Fact]
    public void TheMenuButtonShowsThenHidesItsPanel()
    {
        Play.Game();
        bool[] shown = new bool[2];
        for (int n = 0; n < 2; n++)
        {
            Play.Press("Menu", "Toggle");
            shown[n] = Play.Shown("MenuPanel");
        }
        Assert.Equal(new[] { true, false }, shown);
    }

    [Fact]
    public void TheSoundButtonTogglesTheVolumeAndTheNextLaunchKeepsIt()
    {
        // Prefs are cleared first, and the second Play.Game checks that the off state survives a
        // launch.
        PlayerPrefs.DeleteAll();
        Play.Game();
        Play.Press("Sound", "toggle");
        Image button = Scene.named["Sound"].GetComponent<Image>();
        Assert.Equal((0f, "sound-off"), (AudioListener.volume, button.sprite.name));
        Play.Game();
        button = Scene.named["Sound"].GetComponent<Image>();
        Assert.Equal((0f, "sound-off"), (AudioListener.volume, button.sprite.name));
        Play.Press("Sound", "toggle");
        Assert.Equal((1f, "sound-on"), (AudioListener.volume, button.sprite.name));
    }

    [Fact]
    public void TheRatePromptComesAtItsLaunchCountsUntilRated()
    {
        PlayerPrefs.DeleteAll();
        List<int> prompts = new List<int>();
        for (int launch = 1; launch <= 51; launch++)
        {
            Play.Game();
            if (Play.Shown("RatePanel")) prompts.Add(launch);
        }
        // Over 51 launches the prompt appears at launches 4, 13, 26 and 51; with play set to 3 it
        // stays hidden.
        Assert.Equal(new[] { 4, 13, 26, 51 }, prompts);
        Assert.Equal("open market://details?id=APPNAME", Play.Output(() => Play.Press("Marketing", "RateMe")).Trim());
        PlayerPrefs.SetInt("play", 3);
        Play.Game();
        Assert.False(Play.Shown("RatePanel"));
    }

    [Fact]
    public void AnInterstitialShowsOnTheThirdCallThenEveryFourth()
    {
        Play.Game();
        int[] shows = Enumerable.Range(1, 11).Where(n => Play.Output(() => Play.Press("Ads", "showAD")).Contains("interstitial ad shown")).ToArray();
        // Of calls 1 to 11, calls 3, 7 and 11 print the ad line.
        Assert.Equal(new[] { 3, 7, 11 }, shows);
    }

    [Fact]
    public void AStainTakesOneOfItsMaterialsAndGoesAfterTwelveToTwentyThreeSeconds()
    {
        Play.Game(true);
        Play.Zombies(z => !z.isLeader)[0].CmdKillme();
        Engine.Frame();
        randombloodstain stain = Object.FindObjectsOfType<randombloodstain>().Single();
        Assert.Contains(stain.GetComponentInChildren<MeshRenderer>().material, stain.stains);
        // Alive after 11.9 seconds and gone by about 23.1, which brackets the 12 to 23 seconds of
        // the name.
        Engine.Run(11.9f);
        Assert.True(stain != null);
        Engine.Run(11.2f);
        Assert.True(stain == null);
    }

    [Fact]
    public void EachZombieShowsOneSkin()
    {
        Play.Game(true);
        Assert.All(Play.Zombies(z => true), z => Assert.Single(z.GetComponent<zombieSwitcher>().zombies, skin => skin.activeSelf));
    }

    [Fact]
    public void AClickMovesTheTargetAndWithItSeekAndArrive()
    {
        Scene.Steer();
        // On the 800 by 600 screen with size 5 a pixel is 10/600 units, so 300 pixels right of
        // centre is 5 units, and the target lands at x 5 on z 0.
        Input.Click(new Vector3(700, 300, 0));
        Engine.Frame();
        Vector3 point = Scene.named["Target"].transform.position;
        Assert.Equal(5, point.x, 3);
        Assert.Equal(0, point.z);
        Assert.Equal(point, Scene.named["Seeker"].GetComponent<Seek>().TargetPoint);
        Assert.Equal(point, Scene.named["Arriver"].GetComponent<Arrive>().TargetPoint);
    }
}
