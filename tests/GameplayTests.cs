// Play, continues, diamonds, pause, restart and levels, played through the player's scenes: taps, keys and time.
using LorvaTor;
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest
{
    private static bool BallsMove()
    {
        Vector3 ball = Board.Balls[2].transform.localPosition;
        Wait(0.2f);
        return ball != Board.Balls[2].transform.localPosition;
    }

    // The input button turns the bridge to the next active platform; taps during a turn and outside play
    // are ignored.
    [Fact]
    public void InputButton_TurnsTheBridge()
    {
        Launch();
        Tap("Input Button");
        Wait(0.5f);
        Assert.True(BridgeOn(2));

        Tap("Play Button");
        Tap("Input Button");
        Wait(1 / 20f);
        Tap("Input Button");
        Wait(0.5f);
        Assert.True(BridgeOn(0));

        Tap("Input Button");
        Wait(0.5f);
        Assert.True(BridgeOn(2));
    }

    // Passes fill the progress, the third ball comes in at ThirdBallAt with time sped up, and the last pass
    // completes the level: level + 1, score and high score, black hole drop, rebuilt board, next level playing.
    [Fact]
    public void Passes_BringBallsAndCompleteTheLevel()
    {
        Launch();
        GodMode();
        Tap("Play Button");
        Wait(1.5f);
        Assert.Equal("2", Text("Passthroughs"));
        Assert.Equal(1 / 3f, Find<UnityEngine.UI.Image>("Progress Image").fillAmount, 3);

        Assert.True(WaitUntil(() => Level.CurrPassThrough == 2, 6));
        Assert.True(WaitUntil(() => Board.Platforms[1].Active, 2));
        Assert.Equal(1.1f, Time.timeScale, 3);
        Assert.False(Board.Platforms[3].Active);

        Assert.True(WaitUntil(() => Level.CurrentLevel == 1, 8));
        Assert.Equal(1, Data.CurrentScore);
        Assert.Equal(1, Data.HighScore);
        Wait(0.4f);
        Assert.True(Board.BlackHole.localScale.x > 0);
        Assert.True(Board.transform.position.y < 0);

        Assert.True(WaitUntil(() => Text("Passthroughs") == "6", 3));
        Assert.Equal("2", Text("Previous Level"));
        Assert.Equal("3", Text("Next Level"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(Board.Platforms[1].Active);
        Assert.True(Game.IsPlaying && BallsMove());
    }

    // A ball at the centre with the bridge turned away explodes and the balls stop; with no reward video the
    // attempt ends: attempts counted and the level restarts.
    [Fact]
    public void BallOverTheFloor_ExplodesAndEndsTheAttempt()
    {
        Launch();
        Tap("Play Button");
        Assert.True(WaitUntil(() => Board.Balls[0].ExplodingObject.IsExploded, 6));
        Assert.False(BallsMove());
        Assert.Equal(0, Data.SessionAttempts);

        Wait(Game.DelayToRestartGame);
        Assert.Equal(1, Data.SessionAttempts);
        Assert.Equal(1, Data.TotalSessionAttempts);
        Assert.Equal(eGameState.Idle, Game.GameState);
        Assert.True(IsShown(Screen<Screen_Welcome>()));
        Assert.False(IsShown(Screen<Screen_Continue3>()));
        Assert.False(Board.Balls[0].ExplodingObject.IsExploded);
    }

    // With a video ready the continue screen opens and pauses play, out of reach of the pause button; the
    // video button shows the reward and the game continues from the nearest ball, the continue counted.
    [Fact]
    public void ContinueScreen_VideoContinuesFromTheNearestBall()
    {
        Launch(13);
        Tap("Play Button");
        Assert.True(WaitUntil(() => IsShown(Screen<Screen_Continue3>()), 8));
        Assert.Equal(eGameState.GamePreOver, Game.GameState);
        Assert.Equal(0, Time.timeScale);
        Wait(0.6f);
        Tap("Pause Button");
        Wait(0.6f);
        Assert.False(IsShown(Screen<Screen_Pause>()));

        Tap("Ads Video Button");
        Wait(0.6f);
        Assert.True(Game.IsPlaying);
        Assert.Equal(1, Heyzap.HZIncentivizedAd.ShowCount);
        Assert.False(IsShown(Screen<Screen_Continue3>()));
        Assert.Equal(eGameState.Playing, Game.GameState);
        Assert.Equal(1, Game.CurrContinuesAmount);
        Assert.Equal(1, Time.timeScale);
        Assert.True(BridgeOn(0));
        Assert.False(Board.Balls[0].ExplodingObject.IsExploded);
        Assert.True(BallsMove());
        Assert.Equal(0, Data.SessionAttempts);
    }

    // Declining, or letting the countdown run out, ends the attempt and restarts; Escape leaves the offer up.
    [Fact]
    public void ContinueScreen_DeclineOrCountdownEndsTheAttempt()
    {
        Launch(13);
        Tap("Play Button");
        Assert.True(WaitUntil(() => IsShown(Screen<Screen_Continue3>()), 8));
        Wait(0.6f);
        Tap("No Continue Button");
        Wait(0.1f);
        Assert.Equal(1, Data.SessionAttempts);
        Assert.Equal(eGameState.Idle, Game.GameState);
        Assert.False(IsShown(Screen<Screen_Continue3>()));

        Tap("Play Button");
        Assert.True(WaitUntil(() => IsShown(Screen<Screen_Continue3>()), 8));
        Wait(0.6f);
        Key("Escape");
        Wait(0.6f);
        Assert.True(IsShown(Screen<Screen_Continue3>()));
        Wait(Screen<Screen_Continue3>().ProgressBarDuration);
        Assert.Equal(2, Data.SessionAttempts);
        Assert.Equal(eGameState.Idle, Game.GameState);
        Assert.Equal(0, Heyzap.HZIncentivizedAd.ShowCount);

        // A close button, where the screen has one, declines too.
        Tap("Play Button");
        Assert.True(WaitUntil(() => IsShown(Screen<Screen_Continue3>()), 8));
        Screen<Screen_Continue3>().OnCloseButtonClicked();
        Screen<Screen_Continue3>().Close();
        Wait(0.6f);
        Assert.Equal(3, Data.SessionAttempts);
        Assert.Equal(eGameState.Idle, Game.GameState);
    }

    // With ContinueScreenName set to Screen_Continue2 that screen makes the offer; after one declined by its
    // close button, the next starts with a full bar, and a continue through its video button holds.
    [Fact]
    public void ContinueScreen2_VideoContinuesForGood()
    {
        Launch(13);
        Game.ContinueScreenName = "Screen_Continue2";
        Tap("Play Button");
        Assert.True(WaitUntil(() => IsShown(Screen<Screen_Continue2>()), 8));
        Wait(0.6f);
        Tap("Close Button");
        Wait(0.6f);
        Assert.Equal(1, Data.SessionAttempts);

        Tap("Play Button");
        Assert.True(WaitUntil(() => IsShown(Screen<Screen_Continue2>()), 8));
        Assert.Equal(400, Screen<Screen_Continue2>().ProgressBar.rectTransform.sizeDelta.x);
        Wait(0.6f);
        Tap("Ads Video Button");
        GodMode();
        Wait(0.6f);
        Assert.Equal(eGameState.Playing, Game.GameState);
        Assert.Equal(1, Game.CurrContinuesAmount);

        Wait(Screen<Screen_Continue2>().ProgressBarDuration);
        Assert.Equal(1, Data.SessionAttempts);
        Assert.Equal(eGameState.Playing, Game.GameState);
        Assert.False(IsShown(Screen<Screen_Continue3>()));
    }

    // A diamond every TimeBetweenDiamondSpawn s; a ball picking it up hides it, plays particles and sound, saves
    // one more diamond and shows it; a ball through the hidden diamond counts nothing.
    [Fact]
    public void Diamond_CountsOnlyWhileVisible()
    {
        Launch();
        GodMode();
        Tap("Play Button");
        Wait(2);
        Assert.Equal(0, Data.Diamonds);
        Assert.False(Game.Refs.Diamond.enabled);

        Wait(Game.TimeBetweenDiamondSpawn - 1.9f);
        Assert.True(Game.Refs.Diamond.enabled);
        Assert.True(WaitUntil(() => Data.Diamonds == 1, 3));
        Assert.False(Game.Refs.Diamond.enabled);
        Assert.True(Game.Refs.DiamondParticles.isPlaying);
        Assert.Equal(Global.Sound.GrowSFX, Global.Sound.GetComponent<AudioSource>().LastPlayedClip);
        Assert.Equal("1", Text("Diamond Text"));
    }

    // The pause button opens the pause screen and stops balls and time; closing resumes.
    [Fact]
    public void PauseButton_PausesAndCloseResumes()
    {
        Launch();
        Tap("Play Button");
        Wait(0.5f);
        Tap("Pause Button");
        Wait(0.6f);
        Assert.True(IsShown(Screen<Screen_Pause>()));
        Assert.Equal(eGameState.Paused, Game.GameState);
        Assert.Equal(0, Time.timeScale);
        Assert.False(BallsMove());

        Tap("Close Button");
        Wait(0.6f);
        Assert.False(IsShown(Screen<Screen_Pause>()));
        Assert.Equal(eGameState.Playing, Game.GameState);
        Assert.Equal(1, Time.timeScale);
        Assert.True(BallsMove());
    }

    // On the pause screen the sound button flips music, SFX and its icon, star and store buttons open store
    // pages, and restart reloads the main scene.
    [Fact]
    public void PauseScreen_Buttons()
    {
        Launch();
        Tap("Play Button");
        Tap("Pause Button");
        Wait(0.6f);
        Tap("Sound Button");
        Wait(0.1f);
        Assert.True(Data.IsMusicMuted && Data.IsSFXMuted);
        Assert.True(Object("Sound Button Off").activeSelf);
        Assert.False(Object("Sound Button On").activeSelf);

        Tap("Star Button");
        Tap("Store Button");
        Tap("Store Button 2");
        Assert.Equal(3, Application.OpenedURLs.Count);
        Assert.Contains("com.example.arcade", Application.OpenedURLs[0]);
        Assert.Contains("com.example.game", Application.OpenedURLs[1]);
        Assert.NotEqual(Application.OpenedURLs[1], Application.OpenedURLs[2]);

        GameManagerRefs refs = Game.Refs;
        Tap("Restart Button");
        Wait(0.2f);
        Assert.NotSame(refs, Game.Refs);
        Assert.Equal(1, Time.timeScale);
        Assert.True(IsShown(Screen<Screen_Welcome>()));
    }

    // Key R restarts the level in play; it is ignored while no game is in progress (the level-complete drop).
    [Fact]
    public void KeyR_RestartsInPlayOnly()
    {
        Launch();
        GodMode();
        Tap("Play Button");
        Assert.True(WaitUntil(() => Level.CurrentLevel == 1, 14));
        Key("R");
        Assert.True(WaitUntil(() => Game.IsPlaying, 3));
        Wait(1.5f);
        Assert.Equal("5", Text("Passthroughs"));

        Key("R");
        Assert.Equal(eGameState.Idle, Game.GameState);
        Assert.False(Game.IsPlaying);
        Assert.Equal("6", Text("Passthroughs"));
        Assert.True(IsShown(Screen<Screen_Welcome>()));
    }

    // Mediator.Instance.RestartLevel() reloads the main scene; MediatorProject reloads scene 0, unfrozen
    // when called from the pause screen.
    [Fact]
    public void Mediators_ReloadTheScenes()
    {
        Launch();
        Managers managers = Managers.Instance;
        GameManagerRefs refs = Game.Refs;
        Mediator.Instance.RestartLevel();
        Wait(0.2f);
        Assert.NotSame(refs, Game.Refs);
        Assert.Same(managers, Managers.Instance);

        refs = Game.Refs;
        Tap("Play Button");
        Wait(1);
        Tap("Pause Button");
        new MediatorProject().RestartLevel();
        Wait(0.2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotSame(managers, Managers.Instance);
        Assert.NotSame(refs, Game.Refs);
        Assert.True(IsShown(Screen<Screen_Welcome>()));
    }

    // SelectLevel, SetLevel and GetLevel keep the current level in storage; a Level names its data after its
    // object.
    [Fact]
    public void LevelManager_SelectsSetsAndGetsLevels()
    {
        Launch();
        Level.SelectLevel(2);
        Assert.Equal(2, Data.CurrentLevel);
        Assert.Same(Level.Levels[2], Level.GetLevel());

        Level.SetLevel(Level.Levels[1]);
        Assert.Equal(1, Data.CurrentLevel);
        Assert.Equal("Level 2", Level.GetLevel().LevelData.Name);
    }
}
