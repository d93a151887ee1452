using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
    [Fact]
    public void StartingAMissionSpawnsItsLayoutByIdIntoThePools()
    {
        Game.Start();
        Game.Mission(1);

        var layout = ReadWriteFile.ReadFromResources<List<SaveInfor>>("LevelEasy1");
        var spawned = Game.Active("enemy").Concat(Game.Active("Dovat")).Select(t => t.GetComponent<ItemBase>()).ToList();
        Assert.Equal(layout.Select(i => i.Id).OrderBy(i => i), spawned.Select(i => i.Id).OrderBy(i => i));
        Assert.Contains(Game.Active("Dovat"), t => t.GetComponent<ThungE52>() != null);
        Assert.Contains(Game.Active("enemy"), t => t.GetComponent<TruckControll>() != null && t.position.x == 50);
        Assert.Equal(4, PlayerControl.Instance.mang);
        Assert.Equal(10, PlayerControl.Instance.slbom);
        Assert.Equal(121, PlayerControl.Instance.timer);
    }
}
