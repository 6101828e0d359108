/*
 * Starts a fresh game and checks the level 1 HUD: zeroed counters, the new-player marker and
 * target panel, the moving sphere's start position, sphere count, task progress and a banner ad.
 * It then advances the host in two steps, checking that the target panel hides and the level
 * portrait settles.
 */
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
        Assert.Equal("0", Text(hud, "Panel/imgTXBg/txtMoney"));
        Assert.Equal("0", Text(hud, "Panel/imgCjBg/txtCJCount"));
        Assert.True(hud.Find("Panel/imgNew").gameObject.activeSelf);
        Assert.True(hud.Find("PanelTarget").gameObject.activeSelf);
        Assert.Equal(new UnityEngine.Vector3(0, 75, 0), GameCtrl.Instance.MoveSphere.transform.position);
        Assert.Equal(2, GameCtrl.Instance.AllSphere.Count);
        Assert.Equal(1, Rewards.taskSld[19]);
        Assert.Contains("Ad banner played", Output);

        var portrait = hud.Find("Panel/imgLv").GetChild(0);
        UnityEngine.Host.Run(2);
        Assert.False(hud.Find("PanelTarget").gameObject.activeSelf);
        // After 2 units the portrait sits above its final y of 3, so it is still moving.
        Assert.InRange(portrait.localPosition.y, 4, 999);
        UnityEngine.Host.Run(0.6f);
        // A further 0.6 units, 2.6 in total, brings it to rest.
        Assert.Equal(new UnityEngine.Vector3(0, 3, 0), portrait.localPosition);
    }
}
