// The rules that play rests on: continues, the interstitial counter, level configs past the
// last, the quit-menu pause, the bridge's platform index, score and high score, level completion, way-point order,
// the balls' track ends and reset, the main platform's swing.
using System.Reflection;
using LorvaTor;
using UnityEngine;
using Xunit;

public class GameRulesTests : GameTest
{
    // A continue counts only from GamePreOver; with no continues left a game over ends the attempt.
    [Fact]
    public void Continue_CountsOnlyFromPreOver()
    {
        Launch(13);
        Tap("Play Button");
        Game.OnGame_Continue();
        Assert.Equal(0, Game.CurrContinuesAmount);

        Game.OnGame_OnGamePreOver();
        Assert.Equal(0, Time.timeScale);
        Game.OnGame_Continue();
        Assert.Equal(1, Game.CurrContinuesAmount);
        Assert.Equal(eGameState.Playing, Game.GameState);
        Assert.Equal(1, Time.timeScale);

        Game.OnGame_OnGameOver();
        Assert.Equal(1, Data.SessionAttempts);
        Assert.Equal(eGameState.Idle, Game.GameState);
    }

    // An interstitial every Nth ended attempt (the remote counter); a counter of 0 never shows one.
    [Fact]
    public void Interstitial_EveryNthAttempt()
    {
        Launch(0);
        RemoteSettings.ServerValues["IsInterstitialEnabled"] = true;
        RemoteSettings.ServerValues["InterstitialGameOverCounter"] = 2;
        Wait(12);

        Assert.Equal(0, AttemptEnds());
        Assert.Equal(1, AttemptEnds());
        Assert.Equal(1, AttemptEnds());
        Assert.Equal(2, AttemptEnds());

        RemoteSettings.ServerValues["InterstitialGameOverCounter"] = 0;
        RemoteSettings.ForceUpdate();
        Assert.Equal(2, AttemptEnds());
        Assert.Equal(2, AttemptEnds());
        Assert.Equal(6, Data.SessionAttempts);
    }

    private static int AttemptEnds()
    {
        Game.CurrContinuesAmount = Game.MaxContinuesAmount;
        Game.OnGame_OnGameOver();
        Wait(1.1f);
        return Heyzap.HZInterstitialAd.ShowCount;
    }

    // A level past the last configured one plays with the last config.
    [Fact]
    public void LevelPastTheLast_UsesTheLastConfig()
    {
        Launch();
        Level.SelectLevel(7);
        Tap("Play Button");
        Assert.Equal("9", Text("Passthroughs"));
        Assert.Equal("8", Text("Previous Level"));
    }

    // The pause rules, as play uses them: the quit menu pauses only from Playing and its close resumes only its
    // own pause.
    [Fact]
    public void QuitMenu_PausesPlayAndResumesOnlyItsOwnPause()
    {
        Launch();
        Game.OnQuitMenuOpen();
        Assert.Equal(eGameState.Idle, Game.GameState);

        Tap("Play Button");
        Game.OnQuitMenuOpen();
        Assert.Equal(eGameState.QuitMenuOpened, Game.GameState);
        Assert.Equal(0, Time.timeScale);
        Game.OnQuitMenuClose();
        Assert.Equal(eGameState.Playing, Game.GameState);
        Assert.Equal(1, Time.timeScale);

        Tap("Pause Button");
        Game.OnQuitMenuClose();
        Assert.Equal(eGameState.Paused, Game.GameState);
        Assert.Equal(0, Time.timeScale);
    }

    // The bridge steps down to the next active platform, skipping inactive ones and wrapping below 0 to the
    // last; a first platform past the count wraps into range.
    [Fact]
    public void Bridge_SkipsInactivePlatformsAndWraps()
    {
        Launch();
        Board.RotateMiddle();
        Wait(0.3f);
        Assert.True(BridgeOn(0));
        Board.RotateMiddle();
        Wait(0.3f);
        Assert.True(BridgeOn(2));

        Board.Platforms[3].SetState(true, true);
        Wait(0.6f);
        Board.RotateMiddle();
        Wait(0.3f);
        Board.RotateMiddle();
        Wait(0.3f);
        Assert.True(BridgeOn(3));

        Board.FirstPlatform = 6;
        Board.DeactivateAllPlatforms();
        Assert.True(BridgeOn(2));
    }

    // The score raises the high score and never lowers it.
    [Fact]
    public void Score_RaisesHighScoreOnly()
    {
        Launch();
        Level.Score = 3;
        Assert.Equal(3, Data.HighScore);
        Level.Score = 1;
        Assert.Equal(1, Data.CurrentScore);
        Assert.Equal(3, Data.HighScore);
    }

    // The level completes only when the passes reach PassThroughRequired exactly.
    [Fact]
    public void BallPassed_CompletesAtTheRequiredCountOnly()
    {
        Launch();
        Level.CurrPassThrough = 3;
        Game.BallPassed();
        Assert.Equal(0, Level.CurrentLevel);

        Level.CurrPassThrough = 1;
        Game.BallPassed();
        Assert.Equal(0, Level.CurrentLevel);
        Game.BallPassed();
        Assert.Equal(1, Level.CurrentLevel);
        Assert.Equal(0, Level.CurrPassThrough);
    }

    // PlatformBehaviour: SetWayPointOrder starts at the vertex nearest FirstPointLocation, even the mesh's
    // last, then steps to the nearest vertex left.
    [Fact]
    public void WayPointOrder_StartsAtNearestVertexEvenTheLast()
    {
        Launch();
        PlatformBehaviour platform = Board.Platforms[0];
        platform.Spline.sharedMesh = new Mesh { vertices = new[] { new Vector3(1, 0, 0), new Vector3(2, 0, 0), Vector3.zero } };
        platform.SetSpline();
        platform.FirstPointLocation = new Vector3(-1, 0, 0);
        typeof(PlatformBehaviour).GetMethod("SetWayPointOrder", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(platform, null);
        Assert.Equal(new[] { Vector3.zero, new Vector3(1, 0, 0), new Vector3(2, 0, 0) }, platform.SplineWayPoints);
    }

    // A ball with the speed to reach the ends of its track turns back there; a deferred reset of a
    // stopped ball places it at the start at once, and StartBall rolls it from there.
    [Fact]
    public void Ball_TurnsAtBothTrackEnds_ResetWhileStopped()
    {
        Launch();
        BallBehaviour ball = Board.Balls[0];
        PlatformBehaviour platform = ball.PlatformBehaviour;
        Vector3 start = platform.GetTransformedSplinePoint(0);
        Vector3 end = platform.GetTransformedSplinePoint(platform.SplineWayPoints.Count - 1);
        ball.GravityGoingDownPercentage = 3;
        bool reachedEnd = false, backAtStart = false;
        for (int i = 0; i < 5000 && !backAtStart; i++)
        {
            ball.SetInitPos(1);
            reachedEnd |= ball.transform.position == end;
            backAtStart = reachedEnd && ball.transform.position == start;
        }
        Assert.True(backAtStart);

        ball.SetInitPos(20);
        ball.ResetBall();
        Assert.Equal(start, ball.transform.position);
        ball.StartBall();
        Wait(0.2f);
        Assert.NotEqual(start, ball.transform.position);
    }

    // Each level's main platform swings forward first, within its range, whatever way the last level's
    // swing went.
    [Fact]
    public void MainPlatform_EachStartSwingsForwardFirst()
    {
        Launch();
        float rest = Board.transform.eulerAngles.y;
        Board.StartMainPlatform();
        Assert.True(WaitUntil(() => Board.transform.eulerAngles.y != rest, 6));
        Board.StartMainPlatform();
        Assert.True(WaitUntil(() => Board.transform.eulerAngles.y != rest, 6));
        Wait(0.5f);
        Assert.True(Board.transform.eulerAngles.y > rest);
    }
}
