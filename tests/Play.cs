/*
 * Helpers the tests share: Game relaunches the game scene with a fixed random seed and the brain
 * count reset, Leader presses StartClient on the Network object and returns the local leader after
 * one frame, and the rest find zombies, brains, label text and shown state or capture console
 * output.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

// The engine's state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // A new launch of the game scene, seeded so that each run plays the same.
    public static void Game(bool server = false)
    {
        UnityEngine.Random.InitState(7);
        SuperNetwokManager.brains = 0;
        Scene.Game(server);
    }

    public static void Press(string name, string method, string arg = null) => Scene.named[name].SendMessage(method, arg);

    public static zombieBehaviour Leader()
    {
        Press("Network", "StartClient");
        Engine.Frame();
        return SuperNetwokManager.localLeader.GetComponent<zombieBehaviour>();
    }

    public static zombieBehaviour[] Zombies(Func<zombieBehaviour, bool> which) => UnityEngine.Object.FindObjectsOfType<zombieBehaviour>().Where(which).ToArray();
    /// <summary>
    /// Brains are the NetworkIdentity objects tagged Brain.
    /// </summary>
    public static GameObject[] Brains() => UnityEngine.Object.FindObjectsOfType<NetworkIdentity>().Where(i => i.tag == "Brain").Select(i => i.gameObject).ToArray();
    public static string Text(string name) => Scene.named[name].GetComponent<UnityEngine.UI.Text>().text;
    public static bool Shown(string name) => Scene.named[name].activeSelf;

    public static string Output(Action act)
    {
        TextWriter was = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        // The finally restores the console even when act throws, so later output is not captured.
        try { act(); } finally { Console.SetOut(was); }
        return printed.ToString();
    }
}
