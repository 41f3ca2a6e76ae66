/*
 * Checks the horde rules and the Steer2D behaviours by setting positions, counts and timers
 * directly, advancing time with Engine.Frame or Engine.Run, and asserting on the resulting
 * objects, labels and velocities. HordeTests cases start with Play.Game and SteeringTests cases
 * with Scene.Steer, and removals are seen through destroyed objects comparing equal to null.
 */
using System.Linq;
using UnityEngine;
using Steer2D;
using Xunit;
using Object = UnityEngine.Object;

public class HordeTests
{
    [Fact]
    public void BrainsEatenGrowTheHordeAfterTwoThenFourMore()
    {
        Play.Game();
        zombieBehaviour leader = Play.Leader();
        int[] members = new int[6];
        for (int n = 0; n < 6; n++)
        {
            // Each brain away from the followers, so that only the leader touches it.
            leader.transform.position = Play.Brains()[0].transform.position = new Vector3(100 + 10 * n, 0, 100);
            Engine.Run(2 * Engine.step);
            members[n] = leader.hordemembers;
        }
        // Members after each brain: none after the first, one after the second, then unchanged
        // until the sixth adds a second, so growth follows brains two and six.
        Assert.Equal(new[] { 0, 1, 1, 1, 1, 2 }, members);
        Assert.Equal("brains: 6", Play.Text("Brains"));
        // Any non-leader sharing the leader's hordeid must seek the leader's GameObject and carry
        // a Flock.
        zombieBehaviour follower = Play.Zombies(z => z.hordeid == leader.hordeid && !z.isLeader)[0];
        Assert.Same(leader.gameObject, follower.GetComponent<Seek>().Target);
        Assert.NotNull(follower.GetComponent<Flock>());
    }

    [Fact]
    public void CallSpawnStopsAtTheHordeCapsAndBotsAtAThird()
    {
        Play.Game();
        zombieBehaviour leader = Play.Leader();
        zombieBehaviour bot = Play.Zombies(z => z.isBOT && z.isLeader)[0];
        // Forty calls each go past both caps: the player's horde must stop at 30 followers and the
        // bot's at 10, a third of that, in objects and in hordemembers alike.
        for (int n = 0; n < 40; n++)
        {
            leader.CallSpawn();
            bot.CallSpawn();
        }
        Assert.Equal(30, Play.Zombies(z => z.hordeid == leader.hordeid && !z.isLeader).Length);
        Assert.Equal((10, 10), (Play.Zombies(z => z.hordeid == bot.hordeid && !z.isLeader).Length, bot.hordemembers));
    }

    [Fact]
    public void TheStrongerKillsTheWeakerAndAbsorbsItButEqualsLeaveEachOther()
    {
        Play.Game(true);
        zombieBehaviour[] bots = Play.Zombies(z => z.isLeader);
        zombieBehaviour strong = bots[0], even = bots[1], weak = bots[2];
        strong.hordemembers = even.hordemembers = 2;
        weak.hordemembers = 0;
        strong.transform.position = even.transform.position = new Vector3(100, 0, 100);
        Engine.Frame();
        Assert.True(even != null && strong.killed == 0);
        strong.transform.position = weak.transform.position = new Vector3(-100, 0, -100);
        Engine.Frame();
        // After a tie at 2 against 2, the 2 against 0 meeting must destroy the weaker leader, give
        // the winner one kill and take its members from 2 to 3, and leave a stain where they met
        // at x -100.
        Assert.True(weak == null);
        Assert.Equal(1, strong.killed);
        Assert.Equal(3, strong.hordemembers);
        Assert.Contains(Object.FindObjectsOfType<randombloodstain>(), s => s.transform.position.x == -100);
    }

    [Fact]
    public void ABotHordeEndsWithItsTimerAndTheMapIsRestocked()
    {
        Play.Game(true);
        SuperNetwokManager network = SuperNetwokManager.instance;
        Assert.Equal(network.maxBots, network.bots);
        zombieBehaviour bot = Play.Zombies(z => z.isLeader)[0];
        // A tiny timer and one eaten brain; after 0.2 seconds the whole horde must be gone and the
        // bot count one short.
        bot.selfDestructTimer = 0.01f;
        bot.EatBrain(Play.Brains()[0]);
        Engine.Run(0.2f);
        Assert.Empty(Play.Zombies(z => z.hordeid == bot.hordeid));
        Assert.Equal(network.maxBots - 1, network.bots);
        // Snapshot of the brains, so a brain missing from it later shows a restock.
        GameObject[] brains = Play.Brains();
        Engine.Run(1);
        Assert.Equal(network.maxBots, network.bots);
        Assert.Contains(Play.Zombies(z => z.isLeader), z => z.hordeid > bot.hordeid);
        Assert.Contains(Play.Brains(), b => !brains.Contains(b));
    }

    [Fact]
    public void ABeatenPlayerLosesItsHordeAndPlaysAgain()
    {
        Play.Game();
        zombieBehaviour leader = Play.Leader();
        leader.CallSpawn();
        leader.CallSpawn();
        zombieBehaviour bot = Play.Zombies(z => z.isBOT && z.isLeader)[0];
        bot.hordemembers = 10;
        leader.transform.position = bot.transform.position = new Vector3(100, 0, 100);
        Engine.Frame();
        Assert.True(leader == null);
        // The destroyed leader compares equal to null, but its fields can still be read, so its
        // hordeid finds any followers left.
        Assert.Empty(Play.Zombies(z => z.hordeid == leader.hordeid));
        Assert.True(Play.Shown("YouDie"));
        Engine.Run(1.1f);
        Assert.False(bot.isClient);
        // Play.Leader starts a new client, which must come with a fresh hordeid, the death panel
        // hidden and the horde label back at one.
        zombieBehaviour again = Play.Leader();
        Assert.NotEqual(leader.hordeid, again.hordeid);
        Assert.False(Play.Shown("YouDie"));
        Assert.Equal("horde: 1", Play.Text("Horde"));
    }

    [Fact]
    public void FollowersSlowDownAsTheHordeGrows()
    {
        Play.Game();
        zombieBehaviour leader = Play.Leader();
        leader.CallSpawn();
        CharacterMotor motor = Play.Zombies(z => z.hordeid == leader.hordeid && !z.isLeader)[0].GetComponent<CharacterMotor>();
        // Each member count is set, then 1.1 seconds run before reading the follower's motor
        // speed: 2 at 10 members, 1 at 100 and at 1000.
        float[] speeds = new[] { 10, 100, 1000 }.Select(members => { leader.hordemembers = members; Engine.Run(1.1f); return motor.speed; }).ToArray();
        Assert.Equal(new[] { 2f, 1f, 1f }, speeds);
    }
}

public class SteeringTests
{
    /// <summary>
    /// Puts the named agent on the x axis at rest and returns its component of type T.
    /// </summary>
    static T agent<T>(string name, float x)
    {
        GameObject go = Scene.named[name];
        go.transform.position = new Vector3(x, 0, 0);
        go.GetComponent<SteeringAgent>().CurrentVelocity = Vector3.zero;
        return go.GetComponent<T>();
    }

    [Fact]
    public void SeekHeadsForItsTargetObject()
    {
        Scene.Steer();
        Seek seek = agent<Seek>("Seeker", 0);
        seek.Target = Scene.named["Target"];
        seek.Target.transform.position = new Vector3(0, 5, 0);
        Engine.Frame();
        Assert.Equal(new Vector3(0, 5, 0), seek.TargetPoint);
        // Target 5 units up: after one frame the velocity points straight at it with length 3.
        Assert.Equal(new Vector3(0, 3, 0), seek.GetComponent<SteeringAgent>().CurrentVelocity);
    }

    [Fact]
    public void ArriveSlowsInsideSlowRadiusAndStopsInsideStopRadius()
    {
        Scene.Steer();
        float[] speeds = new[] { 2f, 0.6f, 0.1f }.Select(x =>
        {
            agent<Arrive>("Arriver", x).TargetPoint = Vector3.zero;
            Engine.Frame();
            return Scene.named["Arriver"].GetComponent<SteeringAgent>().CurrentVelocity.magnitude;
        }).ToArray();
        // Rounded to three places: at 2 from the point full speed 3, at 0.6 half of it, at 0.1
        // none.
        Assert.Equal(new[] { 3f, 1.5f, 0f }, speeds.Select(s => (float)System.Math.Round(s, 3)));
    }

    [Fact]
    public void FleeAndEvadeRunOnlyInsideTheirRadius()
    {
        Scene.Steer();
        agent<SteeringAgent>("Seeker", 0);
        Flee flee = agent<Flee>("Fleer", 0.5f);
        flee.TargetPoint = Vector3.zero;
        Evade evade = agent<Evade>("Evader", 0.5f);
        // GetVelocity is read without a frame: at 0.5 from the origin both run along +x at 3, at 2
        // both give zero.
        Assert.Equal(new Vector3(3, 0, 0), flee.GetVelocity());
        Assert.Equal(new Vector3(3, 0, 0), evade.GetVelocity());
        agent<Flee>("Fleer", 2);
        agent<Evade>("Evader", 2);
        Assert.Equal(Vector3.zero, flee.GetVelocity());
        Assert.Equal(Vector3.zero, evade.GetVelocity());
    }

    [Fact]
    public void FlockKeepsNeighboursApart()
    {
        Scene.Steer();
        GameObject[] pair = new[] { 10f, 10.2f }.Select(x =>
        {
            GameObject go = new GameObject("flockmate");
            go.transform.position = new Vector3(x, 10, 0);
            go.AddComponent<SteeringAgent>();
            go.AddComponent<Flock>();
            return go;
        }).ToArray();
        Engine.Run(3 * Engine.step);
        Assert.True(Vector3.Distance(pair[0].transform.position, pair[1].transform.position) > 0.3f);
    }
}
