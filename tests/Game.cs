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

    public static void Start()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        UnityEngine.Random.InitState(1);
        Said.Clear();
        Engine.Output = Said.Add;
        Scene.Build();
    }

    public static void Click(string name) => Assert.Null(Program.Click(name));

    public static void Mission(int level, bool easy = true)
    {
        Click("Play");
        Click(easy ? "Easy" : "Hard");
        Click("Mission" + level);
    }

    public static List<Transform> Active(string pool) => PoolManager.Pools[pool].spawned.Where(t => t.gameObject.activeInHierarchy).ToList();
}
