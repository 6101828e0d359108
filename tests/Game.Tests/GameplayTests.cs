/*
 * Drives the ball-dropping game through screen taps and simulated time, then checks where balls
 * land, which levels come next, what is written to gameData_0.json, and how failing, reviving and
 * passing a level change the scene. Each test calls Start, or first writes a save with Save so
 * that Start loads it. Host.Tap takes a screen position. Host.Run advances the clock so that timed
 * spawns, saves and countdowns fire. Saved and Shown read the results back from the save file and
 * from a panel's active children.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Jalviro;
using LitJson;
using UnityEngine;
using welvabex;
using Xunit;

public class GameplayTests : GameTest
{
    // Screen x 648 is world x 11.25; x 0 and 1080 are world ∓56.25, beyond every ball's MoveDic.
    [Fact]
    public void ATapDropsTheHeldBallAtItsXAndTheNextOneComesLater()
    {
        Start();
        var guide = Panel<Panel_Game>().Find("Panel/imgNew");
        // The held ball is captured before the tap, because dropping it sets MoveSphere to null.
        var held = GameCtrl.Instance.MoveSphere;

        Host.Tap(648, 400);
        Assert.Equal(11.25f, held.transform.position.x, 3);
        Assert.Equal(75, held.transform.position.y);
        Assert.Contains(held, GameCtrl.Instance.AllSphere);
        Assert.Null(GameCtrl.Instance.MoveSphere);
        Assert.Equal(new Vector3(300, -109, 0), guide.GetChild(1).localPosition);

        // After 1.25 s the next ball is held at the centre, x 0, at the same height of 75 as the
        // dropped one.
        Host.Run(1.25f);
        Assert.Equal(new Vector3(0, 75, 0), GameCtrl.Instance.MoveSphere.transform.position);
        Host.Tap(540, 400);
        Assert.False(guide.gameObject.activeSelf);
    }

    [Fact]
    public void TheFirstSevenBallsFollowTheArrayAndDropsAreClampedOnBothSides()
    {
        Start();
        var levels = new List<int>();
        for (int i = 0; i < 8; i++)
        {
            var ball = GameCtrl.Instance.MoveSphere.GetComponent<SphereCtrl>();
            // Even taps go to the left edge and odd taps to the right, so every drop is clamped to
            // minus or plus that ball's own MoveDic.
            Host.Tap(i % 2 == 0 ? 0 : 1080, 400);
            levels.Add(ball.Lv);
            Assert.Equal(i % 2 == 0 ? -ball.MoveDic : ball.MoveDic, ball.transform.position.x);
            Host.Run(1.25f);
        }
        // Only the first seven levels are fixed; the eighth ball can be any level from 1 to 5.
        Assert.Equal(new[] { 1, 1, 1, 2, 3, 3, 2 }, levels.Take(7));
        Assert.InRange(levels[7], 1, 5);
    }

    [Fact]
    public void ATapWhileNoBallIsHeldDropsNothing()
    {
        Start();
        Host.Tap(648, 400);
        Host.Run(0.5f);
        // At 0.5 s the next ball has not appeared yet, so this tap finds nothing held.
        Host.Tap(100, 400);

        // The count is 3: the two balls the scene starts with, plus the one dropped by the first
        // tap. The guide is still up because the second tap did nothing.
        Assert.Equal(3, GameCtrl.Instance.AllSphere.Count);
        Assert.True(Panel<Panel_Game>().Find("Panel/imgNew").gameObject.activeSelf);
        Host.Run(0.75f);
        Assert.Equal(2, GameCtrl.Instance.loadIndex);
    }

    [Fact]
    public void EverySecondTheDroppedBallsAreSaved()
    {
        Start();
        Host.Tap(648, 400);
        // Right after the tap the save holds no balls; they are written only on the one-second
        // tick.
        Assert.Empty(Saved().SphereLv);

        Host.Run(1.1f);
        var saved = Saved();
        Assert.Equal(new[] { 1, 1, 1 }, saved.SphereLv);
        // The two starting balls sit at x ±25, y -45, and the third entry is the dropped ball at x
        // 11.25, y 75.
        Assert.Equal(new double[] { 25, -45, 0 }, saved.ListPos[0]);
        Assert.Equal(new double[] { -25, -45, 0 }, saved.ListPos[1]);
        Assert.Equal(11.25, saved.ListPos[2][0], 3);
        Assert.Equal(75, saved.ListPos[2][1]);
    }

    [Fact]
    public void AStartRestoresTheSavedLevelAndBalls()
    {
        Save("{\"currentLV\":2,\"BestScore\":7,\"ListPos\":[[10.5,20.0,0.0],[-5.0,-30.0,0.0]],\"SphereLv\":[3,4]}");
        Start();

        var balls = GameCtrl.Instance.AllSphere;
        Assert.Equal(new[] { 3, 4 }, balls.Select(b => b.GetComponent<SphereCtrl>().Lv));
        Assert.Equal(new Vector3(10.5f, 20, 0), balls[0].transform.position);
        Assert.Equal(new Vector3(-5, -30, 0), balls[1].transform.position);
        // The HUD's level label and best score come from currentLV 2 and BestScore 7 in the save.
        Assert.Equal("第2关", Text(Panel<Panel_Game>(), "Panel/imgLv/txtLv"));
        Assert.Equal("7", Text(Panel<Panel_Game>(), "Panel/Image/txtBest"));
    }

    [Fact]
    public void FailOffersAReviveThatClearsTheHighBallsIntoTheScore()
    {
        Start();
        Host.Tap(540, 400);
        GameCtrl.Instance.Fail();
        Host.Run(2.5f);
        var revive = Panel<Panel_Revive>();
        // After 2.5 s the countdown shows 8; only the child named for the current number is
        // active.
        Assert.Equal(new[] { "8" }, Shown(revive.Find("imgBg/imgs")));

        Click(revive, "imgBg/btnADRevive");
        Assert.Null(Panel<Panel_Revive>());
        Assert.True(GameCtrl.Instance.isPlaying);
        // The revive leaves two of the three balls, and the score reads 1. Ten more seconds then
        // pass without a game over.
        Assert.Equal(2, GameCtrl.Instance.AllSphere.Count);
        Assert.Equal("1", Text(Panel<Panel_Game>(), "Panel/Image/txtScore"));
        Host.Run(10);
        Assert.Null(Panel<Panel_GameOver>());
    }

    [Fact]
    public void ClosingTheReviveEndsTheGameAndClosingThatRestartsAtLevelOne()
    {
        Save("{\"currentLV\":3,\"BestScore\":0,\"ListPos\":[[0.0,-40.0,0.0]],\"SphereLv\":[2]}");
        Start();
        GameCtrl.Instance.Fail();

        Click(Panel<Panel_Revive>(), "imgBg/btnClose");
        Assert.Null(Panel<Panel_Revive>());
        Assert.Contains("Ad interstitial played", Output);

        Click(Panel<Panel_GameOver>(), "imgBg/btnClose");
        Assert.Null(Panel<Panel_GameOver>());
        // Closing the game-over panel restarts at level 1, both in the save and on the HUD. No
        // balls are left, and a new ball is held at the centre.
        Assert.Equal(1, Saved().currentLV);
        Assert.Equal("第1关", Text(Panel<Panel_Game>(), "Panel/imgLv/txtLv"));
        Assert.Empty(GameCtrl.Instance.AllSphere);
        Assert.Equal(new Vector3(0, 75, 0), GameCtrl.Instance.MoveSphere.transform.position);
        Assert.True(GameCtrl.Instance.isPlaying);
    }

    [Fact]
    public void TheReviveCountdownRunningOutEndsTheGame()
    {
        Start();
        GameCtrl.Instance.Fail();
        // At 10.5 s the countdown reads 0 but the game is not over yet; one more second removes
        // the revive panel and shows the game-over panel.
        Host.Run(10.5f);
        Assert.Equal(new[] { "0" }, Shown(Panel<Panel_Revive>().Find("imgBg/imgs")));
        Assert.Null(Panel<Panel_GameOver>());

        Host.Run(1);
        Assert.Null(Panel<Panel_Revive>());
        Assert.NotNull(Panel<Panel_GameOver>());
        Assert.Contains("Ad interstitial played", Output);
    }

    // The ball due 1.2 s after the tap finds play paused, so it retries 1.7 s later.
    [Fact]
    public void WithoutAnAdTheReviveStillHappensAndTheNextBallWaitsForPlay()
    {
        Start();
        Host.Tap(540, 400);
        GameCtrl.Instance.Fail();
        // 1.25 s after the tap, the ball that was due at 1.2 s found play paused, so nothing is
        // held.
        Host.Run(1.25f);
        Assert.Null(GameCtrl.Instance.MoveSphere);

        LyAds.nextAdUnavailable = true;
        Click(Panel<Panel_Revive>(), "imgBg/btnADRevive");
        Assert.Contains("Toast: 暂无视频广告，请稍后再试", Output);
        Assert.Null(Panel<Panel_Revive>());
        Assert.True(GameCtrl.Instance.isPlaying);

        // The retry lands 1.2 + 1.7 = 2.9 s after the tap. At 1.25 + 1.5 = 2.75 s nothing is held
        // yet; at 2.95 s the new ball is in place.
        Host.Run(1.5f);
        Assert.Null(GameCtrl.Instance.MoveSphere);
        Host.Run(0.2f);
        Assert.Equal(new Vector3(0, 75, 0), GameCtrl.Instance.MoveSphere.transform.position);
    }

    [Fact]
    public void APassingRedPacketRaisesTheLevelAndScrollsTheBackground()
    {
        Start();
        var game = GameCtrl.Instance;
        // Claiming a type 2 packet opened with a second argument of 1 lifts the saved level from 1
        // to 2 and leaves a game-over panel to close.
        UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(2, 1);
        Click(Panel<Panel_HD>(), "opend_HD/btnLing");
        Assert.Null(Panel<Panel_HD>());
        Assert.Equal(2, Saved().currentLV);

        Click(Panel<Panel_GameOver>(), "imgBg/btnClose");
        Assert.True(game.Open.activeSelf);
        Assert.False(game.Di.activeSelf);
        // The scroll takes under 3.1 s. It ends with Bg_1 at y -220 and Bg_2 at 0, Di shown, and
        // Open and DiBg hidden.
        Host.Run(3.1f);
        Assert.Equal(-220, game.Bg_1.position.y, 3);
        Assert.Equal(0, game.Bg_2.position.y, 3);
        Assert.True(game.Di.activeSelf);
        Assert.False(game.Open.activeSelf);
        Assert.False(game.DiBg.activeSelf);
        Assert.Equal("第2关", Text(Panel<Panel_Game>(), "Panel/imgLv/txtLv"));

        Host.Tap(540, 400);
        // The new level again starts with two balls, so one drop makes three.
        Assert.Equal(3, game.AllSphere.Count);
    }

    [Fact]
    public void PassingFromLevelSixShowsTheFloorAndTheOtherTileWrapsNext()
    {
        Save("{\"currentLV\":6,\"BestScore\":0,\"ListPos\":[],\"SphereLv\":[]}");
        Start();
        var game = GameCtrl.Instance;
        for (int i = 0; i < 2; i++)
        {
            UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(2, 1);
            Click(Panel<Panel_HD>(), "opend_HD/btnLing");
            Click(Panel<Panel_GameOver>(), "imgBg/btnClose");
            Host.Run(3.1f);
        }
        Assert.Equal(8, Saved().currentLV);
        // After the second pass DiBg is shown and the tiles have swapped: Bg_1 is back at 0 and
        // Bg_2 at -220, the reverse of a single pass.
        Assert.True(game.DiBg.activeSelf);
        Assert.Equal(0, game.Bg_1.position.y, 3);
        Assert.Equal(-220, game.Bg_2.position.y, 3);
    }

    void Save(string json)
    {
        // The folder must be created first, because each test gets a new, empty save folder.
        Directory.CreateDirectory(SaveFolder);
        File.WriteAllText(Path.Combine(SaveFolder, "gameData_0.json"), json);
    }

    GameData Saved() => JsonMapper.ToObject<GameData>(File.ReadAllText(Path.Combine(SaveFolder, "gameData_0.json")));

    /// <summary>
    /// Names of the active children, in order; used to read which countdown digit is showing.
    /// </summary>
    static string[] Shown(Transform parent) =>
        Enumerable.Range(0, parent.childCount).Select(parent.GetChild).Where(c => c.gameObject.activeSelf).Select(c => c.name).ToArray();
}
