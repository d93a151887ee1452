using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    static T Spawned<T>(string pool = "enemy") where T : Component => Game.Active(pool).Select(t => t.GetComponent<T>()).First(c => c != null);

    [Fact]
    public void ARestartedTankMissionStartsWithTheTankIdleAndAtFullHealth()
    {
        Game.Start();
        PlayerPrefs.SetInt("MaxlvEasy", 3);
        Game.Mission(3);
        var tank = Spawned<TankBoss>();
        tank.OnTriggerEnter2D(GameObject.Find("ac").GetComponent<Collider2D>());
        Program.Wait(0.5f);
        Assert.Equal("tankban", tank.GetComponent<Animator>().CurrentState);
        tank.health -= 30;
        tank.tankDie();

        Game.Click("Pause");
        Game.Click("Restart");

        tank = Spawned<TankBoss>();
        Assert.Equal(100, tank.health);
        Assert.NotEqual("tankban", tank.GetComponent<Animator>().CurrentState);
    }
}
