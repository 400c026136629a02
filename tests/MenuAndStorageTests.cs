// The menus, gift, notifications, storage, sound, in-app purchase helper and editor settings.
using System;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using LorvaTor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuAndStorageTests : GameTest
{
    // The three settings toggles flip music, SFX and vibration, their icons follow (also for a change made while
    // the screen was closed), and the flags are saved.
    [Fact]
    public void SettingsToggles_FlipShowAndSaveTheFlags()
    {
        Launch();
        Tap("Settings Button");
        Wait(0.6f);

        Tap("Music Button Toggle");
        Tap("SFX Button Toggle");
        Tap("Vibration Button Toggle");
        Wait(0.1f);

        Assert.True(Data.IsMusicMuted);
        Assert.True(Data.IsSFXMuted);
        Assert.False(Data.IsVibrationOn);
        foreach (string toggle in new[] { "Music", "SFX", "Vibration" })
        {
            Assert.False(Object(toggle + " Button Toggle On").activeSelf);
            Assert.True(Object(toggle + " Button Toggle Off").activeSelf);
        }
        Tap("Close Button");
        Wait(0.6f);
        Data.IsMusicMuted = false;
        Tap("Settings Button");
        Assert.True(Object("Music Button Toggle On").activeSelf);
        Data.IsMusicMuted = true;

        EngineHost.SendApplicationPause(true);
        Launch();
        Assert.True(Data.IsMusicMuted);
        Assert.True(Data.IsSFXMuted);
        Assert.False(Data.IsVibrationOn);
    }

    // On the about screen the website button opens the website link, the three store buttons the three
    // cross-promotion entries.
    [Fact]
    public void AboutButtons_OpenWebsiteAndStoreEntries()
    {
        Launch();
        Tap("About Button");
        Wait(0.6f);

        Tap("Website");
        Tap("Store");
        Tap("Store 2");
        Tap("Store 3");

        Assert.Equal(GlobalConfig<GameSettings>.Instance.About.WebsiteLink, Application.OpenedURLs[0]);
        Assert.Equal(new[] { 1, 2, 3 }.Select(i => "market://details?id=com.example.game" + i), Application.OpenedURLs.Skip(1).OrderBy(url => url));
    }

    // The quit button asks "Do you want to quit?" and No closes it; in play Escape asks too (pausing), Escape
    // again closes it (resuming), and Yes quits.
    [Fact]
    public void QuitDialogAndEscape_AskPauseResumeAndQuit()
    {
        Launch();
        MessageBox box = Global.Menu.MenuScreensRefs.MessageBox;

        Tap("Quit Button");
        Wait(0.6f);
        Assert.True(IsShown(box));
        Assert.Equal("Do you want to quit?", Text("Message Text"));
        Tap("No Button");
        Wait(0.6f);
        Assert.False(IsShown(box));

        Tap("Play Button");
        Key("Escape");
        Wait(0.6f);
        Assert.True(IsShown(box));
        Assert.Equal(eGameState.QuitMenuOpened, Game.GameState);
        Key("Escape");
        Wait(0.6f);
        Assert.False(IsShown(box));
        Assert.Equal(eGameState.Playing, Game.GameState);
        Assert.False(EngineHost.HasQuit);

        Key("Escape");
        Wait(0.6f);
        Tap("Yes Button");
        Assert.True(EngineHost.HasQuit);
    }

    // A due gift shows CLAIM! with its glow, also after the main scene reloads; claiming it (tutorial
    // finished) restarts the countdown and schedules the three reminders.
    [Fact]
    public void Gift_ClaimRestartsCountdownAndSchedulesReminders()
    {
        Launch();
        Data.IsTutorialFinished = true;
        Global.Scene.ReloadMainScene();
        Wait(1);
        Assert.Equal("CLAIM!", Text("Gift Text"));
        Assert.Equal(1f, Find<Image>("Gift Progress").fillAmount);
        Assert.True(Find<Image>("Gift Glow").enabled);

        Tap("Gift");
        Wait(0.1f);

        Assert.StartsWith("59:", Text("Gift Text"));
        Assert.False(Find<Image>("Gift Glow").enabled);
        Assert.True(Data.GiftTime > DateTime.Now.AddMinutes(59));
        Assert.Equal(new[] { 60.25, 780.25, 2940.25 }, NotificationManager.Pending.Select(n => n.Delay.TotalMinutes));
    }

    // Schedule returns an id, Cancel removes one, CancelAll the rest; a disabled manager returns -1 and
    // schedules nothing.
    [Fact]
    public void Notifications_ScheduleCancelAndDisabled()
    {
        Launch();
        NotificationsManager notifications = Global.Notifications;

        notifications.IsEnabled = false;
        Assert.Equal(-1, notifications.Schedule(5, "Title", "Body", Color.blue));
        notifications.CancelAll();
        Assert.Empty(NotificationManager.Pending);

        notifications.IsEnabled = true;
        int first = notifications.Schedule(5, "First", "Body", Color.blue);
        int second = notifications.Schedule(10, "Second", "Body", Color.red);
        Assert.NotEqual(first, second);
        Assert.Equal(TimeSpan.FromMinutes(10), NotificationManager.Pending.Single(n => n.Id == second).Delay);

        notifications.Cancel(first);
        Assert.Equal(new[] { second }, NotificationManager.Pending.Select(n => n.Id));
        notifications.CancelAll();
        Assert.Empty(NotificationManager.Pending);
    }

    // Going to the background writes SavedGame.es3, the next launch reads it back; ClearData deletes it.
    [Fact]
    public void Storage_SavedOnPauseLoadedOnLaunchClearedByClearData()
    {
        string file = Path.Combine(SaveFolder, "SavedGame.es3");
        Launch();
        Data.Diamonds = 5;
        EngineHost.SendApplicationPause(true);
        Assert.True(File.Exists(file));

        Launch();
        Assert.Equal(5, Data.Diamonds);
        Assert.Equal(2, Data.GameLaunch);

        Global.Storage.ClearData();
        Assert.False(File.Exists(file));
        Launch();
        Assert.Equal(0, Data.Diamonds);
        Assert.Equal(1, Data.GameLaunch);
    }

    // PlaySFX plays the clip at the volume; PlayNote plays its note at 0.4, wrapping around the notes.
    [Fact]
    public void Sound_PlaysClipAtVolumeAndWrapsNotes()
    {
        Launch();
        SoundManager sound = Global.Sound;
        AudioSource source = sound.GetComponent<AudioSource>();

        sound.PlaySFX(sound.GrowSFX, 0.7f);
        Assert.Same(sound.GrowSFX, source.LastPlayedClip);
        Assert.Equal(0.7f, source.LastVolume);

        sound.PlayNote(sound.Notes.Length + 2);
        Assert.Same(sound.Notes[2], source.LastPlayedClip);
        Assert.Equal(0.4f, source.LastVolume);
    }

    // An iAPHelper button tells the iAPManager whether its purchase is a restore.
    [Fact]
    public void PurchaseHelperButton_TellsWhetherRestore()
    {
        Launch();
        GameObject buttonObject = new GameObject("Restore Purchases Button", typeof(RectTransform));
        buttonObject.AddComponent<Button>();
        iAPHelper helper = buttonObject.AddComponent<iAPHelper>();

        helper.IsRestore = true;
        Tap("Restore Purchases Button");
        Assert.True(Global.InAppPurchase.IsRestore);

        helper.IsRestore = false;
        Tap("Restore Purchases Button");
        Assert.False(Global.InAppPurchase.IsRestore);
    }

    // The Ads Mediation section's Set button writes the AdMob app id into the Android manifest, Fetch reads
    // it back, and the other entry is left alone.
    [Fact]
    public void EditorSettings_AdMobIdSetOnManifestAndFetchedBack()
    {
        Launch();
        string android = Path.Combine(SaveFolder, "Assets", "Plugins", "Android");
        Directory.CreateDirectory(android);
        File.Copy(Path.Combine(Application.dataPath, "Plugins", "Android", "AndroidManifest.xml"), Path.Combine(android, "AndroidManifest.xml"));
        Application.dataPath = Path.Combine(SaveFolder, "Assets");
        AdsMediationEditor ads = GlobalConfig<GameSettings>.Instance.AdsMediation;

        ads.AdMobAppId = "ca-app-pub-1234~5678";
        ads.SetAdMobAppIdOnManifest();
        ads.AdMobAppId = "";
        ads.FetchAdMobAppIdOnManifest();
        ads.AppLovinSDKKey = "stale";
        ads.FetchAppLovinSDKKeyFromManifest();

        Assert.Equal("ca-app-pub-1234~5678", ads.AdMobAppId);
        Assert.Equal("", ads.AppLovinSDKKey);
    }
}
