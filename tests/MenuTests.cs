using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void ThePopupsMoreGameButtonOpensTheStorePage()
    {
        Game.Start();
        ManagerController.Ins.Invoke("MoreToGame", 0);
        Program.Wait(0.1f);

        Game.Click("BtnMoreGame");

        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.game", Game.Said);
        Game.Click("BtnExit");
        Assert.False(GameObject.Find("Canvas").transform.Find("MoreGame").gameObject.activeSelf);
    }
}
