// The start's scenes: what the engine would load, built from the game's components, with blank
// placeholder art.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Steer2D;
using Object = UnityEngine.Object;

public static class Scene
{
    public static Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
    static List<GameObject> panels = new List<GameObject>();
    static bool steering;

    static GameObject make(string name, bool shown = true)
    {
        GameObject go = new GameObject(name);
        go.SetActive(shown);
        named[name] = go;
        if (!shown) panels.Add(go);
        return go;
    }

    static T[] art<T>(string name, int count) where T : Object, new()
    {
        return Enumerable.Range(1, count).Select(n => new T { name = name + n }).ToArray();
    }

    static GameObject child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    // Each scene is loaded anew and shows its first frame before any input.
    static void load(bool steer)
    {
        Engine.Reset();
        named.Clear();
        panels.Clear();
        steering = steer;
    }

    static GameObject zombie(GameObject net, GameObject stain, GameObject skull)
    {
        GameObject z = new GameObject("Zombie") { tag = "Player" };
        z.AddComponent<NetworkIdentity>();
        z.AddComponent<Rigidbody>();
        zombieBehaviour behaviour = z.AddComponent<zombieBehaviour>();
        behaviour.netPrefab = net ?? z;
        behaviour.stainPrefab = stain;
        behaviour.skull = skull;
        z.AddComponent<AudioSource>();
        z.AddComponent<soundSelection>().clips = art<AudioClip>("scream", 3);
        z.AddComponent<zombieSwitcher>().zombies = Enumerable.Range(1, 3).Select(n => child(z, "skin" + n)).ToArray();
        return Engine.Asset(z);
    }

    public static void Game(bool server)
    {
        load(false);
        GameObject stain = new GameObject("Stain");
        stain.AddComponent<NetworkIdentity>();
        stain.AddComponent<randombloodstain>().stains = art<Material>("blood", 3);
        child(stain, "Decal").AddComponent<MeshRenderer>();
        Engine.Asset(stain);
        GameObject skull = Engine.Asset(new GameObject("Skull"));
        GameObject brain = Engine.Asset(new GameObject("Brain") { tag = "Brain" });
        brain.AddComponent<NetworkIdentity>();
        brain.AddComponent<SphereCollider>().isTrigger = true;
        // Followers come from a prefab of their own, so a leader's netPrefab is not its own copy.
        GameObject follower = zombie(null, stain, skull);

        SuperNetwokManager network = make("Network").AddComponent<SuperNetwokManager>();
        network.playerPrefab = zombie(follower, stain, skull);
        network.brainPrefab = brain;
        network.youdie = make("YouDie", false);
        network.AutoStartServer = server;
        GameObject cam = make("Main Camera");
        cam.AddComponent<Camera>().orthographicSize = 8;
        cam.AddComponent<FollowTarget>().offset = new Vector3(0, 10, 0);
        cam.AddComponent<setupCamera>();
        gameStatus hud = make("HUD").AddComponent<gameStatus>();
        hud.kills = make("Kills").AddComponent<Text>();
        hud.brains = make("Brains").AddComponent<Text>();
        hud.Horde = make("Horde").AddComponent<Text>();
        make("UserData").AddComponent<getUserData>().theLevel = make("Level").AddComponent<Text>();
        make("Login").AddComponent<socialLoginChoice>().login = make("LoginPanel", false);
        fbManager facebook = make("Facebook").AddComponent<fbManager>();
        facebook.uname = make("Name").AddComponent<InputField>();
        facebook.invite = make("InvitePanel", false);
        make("GPG").AddComponent<GPGShook>();
        make("ServerList").AddComponent<serverChoose>();
        make("Menu").AddComponent<toggleMenu>().menu = make("MenuPanel", false);
        GameObject sound = make("Sound");
        sound.AddComponent<Image>();
        toggleSounds sounds = sound.AddComponent<toggleSounds>();
        sounds.soundsOn = new Sprite { name = "sound-on" };
        sounds.soundsOff = new Sprite { name = "sound-off" };
        marketingToolBox marketing = make("Marketing").AddComponent<marketingToolBox>();
        marketing.appname = "APPNAME";
        marketing.rateme = make("RatePanel", false);
        make("Ads").AddComponent<interstitialBehaviour>();
        Engine.Frame();
    }

    static T agent<T>(string name, float x, float y) where T : SteeringBehaviour
    {
        GameObject go = make(name);
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<SteeringAgent>();
        return go.AddComponent<T>();
    }

    public static void Steer()
    {
        load(true);
        make("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        Target target = make("Target").AddComponent<Target>();
        target.transform.position = new Vector3(3, 1, 0);
        target.AgentSeek = agent<Seek>("Seeker", -4, 1);
        target.AgentArrive = agent<Arrive>("Arriver", -4, -1);
        agent<Flee>("Fleer", 0.5f, -2).TargetPoint = new Vector3(0, -2, 0);
        agent<Evade>("Evader", -2, 1.5f).TargetAgent = named["Seeker"].GetComponent<SteeringAgent>();
        Engine.Frame();
    }

    // The screen: shown texts and panels, the sound button, the camera, and the zombies, brains and
    // stains, or in the steering scene the agents.
    public static void Print()
    {
        foreach (Text t in Object.FindObjectsOfType<Text>()) Console.WriteLine(t.name + ": " + t.text);
        foreach (InputField f in Object.FindObjectsOfType<InputField>()) Console.WriteLine(f.name + ": " + f.text);
        foreach (GameObject panel in panels.Where(p => p.activeSelf)) Console.WriteLine("panel " + panel.name);
        foreach (Image i in Object.FindObjectsOfType<Image>()) Console.WriteLine("sound button: " + i.sprite.name);
        Camera cam = Camera.main;
        Console.WriteLine("camera: size " + cam.orthographicSize.ToString("F2") + " at " + cam.transform.position);
        foreach (zombieBehaviour z in Object.FindObjectsOfType<zombieBehaviour>())
        {
            string skins = string.Join(",", z.GetComponent<zombieSwitcher>().zombies.Where(s => s.activeSelf).Select(s => s.name));
            Console.WriteLine("zombie " + z.name + " at " + z.transform.position + " skin " + skins);
        }
        if (!steering) Console.WriteLine("brains at " + string.Join(" ", Object.FindObjectsOfType<NetworkIdentity>().Where(i => i.tag == "Brain").Select(i => i.transform.position)));
        foreach (randombloodstain s in Object.FindObjectsOfType<randombloodstain>())
            Console.WriteLine("stain at " + s.transform.position + " " + s.GetComponentInChildren<MeshRenderer>().material?.name);
        foreach (SteeringAgent a in steering ? Object.FindObjectsOfType<SteeringAgent>() : new SteeringAgent[0])
            Console.WriteLine("agent " + a.name + " at " + a.transform.position);
    }
}
