using Jalviro;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void ANewPlayerGetsTheHudTheGuideAndThreeBalls()
    {
        Start();

        var hud = Panel<Panel_Game>();
        Assert.Equal("第1关", Text(hud, "Panel/imgLv/txtLv"));
        Assert.Equal("0/100", Text(hud, "Panel/imgHD/txtHDSld"));
        Assert.True(hud.Find("Panel/imgNew").gameObject.activeSelf);
        Assert.Equal(new UnityEngine.Vector3(0, 75, 0), GameCtrl.Instance.MoveSphere.transform.position);
        Assert.Equal(2, GameCtrl.Instance.AllSphere.Count);
        Assert.Equal(1, Rewards.taskSld[19]);
        Assert.Contains("Ad banner played", Output);
    }
}
