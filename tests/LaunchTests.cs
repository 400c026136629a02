using LorvaTor;
using UnityEngine.SceneManagement;
using Xunit;

public class LaunchTests : GameTest
{
    // Launch loads storage, the main scene, registers the refs and wakes the core loop.
    [Fact]
    public void Launch_ShowsWelcomeAndLevelOne()
    {
        Launch();

        Assert.Equal(1, Data.GameLaunch);
        Assert.Equal(0, Data.SessionAttempts);
        Assert.Equal(GameScenes.MainScene, SceneManager.GetActiveScene().name);
        Assert.True(Singleton<LifeCycleManager>.Instance.IsInit);
        Assert.True(IsShown(Screen<Screen_Welcome>()));
        Assert.Equal("1", Text("Previous Level"));
        Assert.Equal("2", Text("Next Level"));
        Assert.Equal("3", Text("Passthroughs"));
    }

    // The play button starts the level: state Playing, balls rolling, diamond timer, platform swing.
    [Fact]
    public void PlayButton_StartsTheLevel()
    {
        Launch();
        UnityEngine.Vector3 ball = Board.Balls[2].transform.position;

        Tap("Play Button");
        Wait(0.5f);

        Assert.Equal(eGameState.Playing, Game.GameState);
        Assert.True(Game.IsPlaying);
        Assert.NotEqual(ball, Board.Balls[2].transform.position);
        Assert.False(IsShown(Screen<Screen_Welcome>()));
        Wait(Game.TimeBetweenDiamondSpawn);
        Assert.True(Game.Refs.Diamond.enabled);
    }
}
