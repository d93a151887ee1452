using System.Collections.Generic;
using System.IO;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

/// <summary>Builds the scene through the Host's scene code, with its own saves and a seeded Random,
/// and keeps what the engine reports.</summary>
public static class Game
{
    public static readonly List<string> Said = new List<string>();

    public static PlayerControl Hero => PlayerControl.Instance;
    public static ManagerController Manager => ManagerController.Ins;

    public static void Start(bool freshSaves = true)
    {
        if (freshSaves) Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        UnityEngine.Random.InitState(1);
        Said.Clear();
        Engine.Output = Said.Add;
        Scene.Build();
    }

    public static void Click(string name) => Assert.Null(Program.Click(name));

    /// <summary>Starts the mission from the menu and waits out the hero's protection.</summary>
    public static void Mission(int level, bool easy = true)
    {
        PlayerPrefs.SetInt(easy ? "MaxlvEasy" : "Maxlv", level);
        Click("Play");
        Click(easy ? "Easy" : "Hard");
        Click("Mission" + level);
        Program.Wait(3.5f);
        Assert.False(Hero.playerDie);
    }

    public static void Wait(float seconds) => Program.Wait(seconds);

    public static List<Transform> Active(string pool) => PoolManager.Pools[pool].spawned.Where(t => t.gameObject.activeInHierarchy).ToList();

    public static T Find<T>(string pool = "enemy") where T : Component => Active(pool).Select(t => t.GetComponent<T>()).First(c => c != null);

    /// <summary>Spawns entry <paramref name="index"/> of ManagerController.Enemies at (x, y), as LoadLevel does.</summary>
    public static T Place<T>(int index, string pool, float x, float y) where T : Component
    {
        var t = PoolManager.Pools[pool].Spawn(Manager.Enemies[index].transform);
        t.SetParent(Manager.Contain);
        t.position = new Vector3(x, y, 0);
        return t.GetComponent<T>();
    }

    /// <summary>Puts the hero at x on the ground, facing right, with the camera beside him.</summary>
    public static void Put(float x)
    {
        Camera.main.transform.position = new Vector3(x, 0, -10);
        Hero.transform.position = new Vector3(x, Scene.GroundTop + 0.5f, 0);
        Wait(0.1f);
    }

    public static bool Shown(string panel) => GameObject.Find("Canvas").transform.Find(panel).gameObject.activeSelf;
}
