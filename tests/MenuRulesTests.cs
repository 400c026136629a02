// The rules the menus, storage, gift and sound rest on: the open screens and Escape, the message box's buttons and
// queue, the storage change notice, the gift countdown, the SFX mute and the life cycle lists.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.SimpleAndroidNotifications;
using LorvaTor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuRulesTests : GameTest
{
    private static MessageBox Box => Global.Menu.MenuScreensRefs.MessageBox;

    // MenuManagerBase: Escape closes the screen opened last, then the one before; a screen hidden by a core
    // loop reset no longer counts as open, so Escape asks whether to quit, and the box hidden by a reset opens again.
    [Fact]
    public void Escape_ClosesLastOpenedScreen_ForgetsScreensHiddenByReset()
    {
        Launch();
        Tap("Settings Button");
        Wait(0.6f);
        Tap("About Button");
        Wait(0.6f);

        Key("Escape");
        Wait(0.6f);
        Assert.False(IsShown(Screen<Screen_About>()));
        Assert.True(IsShown(Screen<Screen_Settings>()));
        Key("Escape");
        Wait(0.6f);
        Assert.False(IsShown(Screen<Screen_Settings>()));
        Assert.False(IsShown(Box));

        Tap("Settings Button");
        Wait(0.6f);
        Tap("Play Button");
        Key("R");
        Assert.False(Screen<Screen_Settings>().gameObject.activeSelf);
        Key("Escape");
        Wait(0.6f);
        Assert.True(IsShown(Box));
        Assert.Equal("Do you want to quit?", Text("Message Text"));

        Tap("No Button");
        Wait(0.6f);
        Tap("Play Button");
        Key("Escape");
        Wait(0.6f);
        Key("R");
        Key("Escape");
        Wait(0.6f);
        Assert.True(IsShown(Box));
    }

    // MessageBox: only active buttons show; a non-closing button runs its callback and leaves the box open;
    // a closing one runs its callback, then closes, and a message opened meanwhile shows next.
    [Fact]
    public void MessageBox_ClosingAndNonClosingButtons()
    {
        Launch();
        List<string> log = new List<string>();
        MessageBoxConfig config = MessageBox.Builder()
            .SetActiveButtons(eMessageBoxButtons.Yes | eMessageBoxButtons.No)
            .SetClosingButtons(eMessageBoxButtons.No)
            .SetYesButtonCallBack(() => log.Add("yes"));
        config.NoButtonCallBack = () => log.Add("no");
        config.OnCloseStartCallback = () => log.Add("close");

        Box.Open("Question", config);
        Wait(0.6f);
        Assert.True(Object("Yes Button").activeSelf && Object("No Button").activeSelf);
        Assert.False(Object("Ok Button").activeSelf || Object("Next Button").activeSelf);

        Box.Open("Next");
        Tap("Yes Button");
        Wait(0.6f);
        Assert.True(IsShown(Box));
        Tap("No Button");
        Assert.Equal(new[] { "yes", "no", "close" }, log);
        Wait(1.1f);
        Assert.True(IsShown(Box));
        Assert.Equal("Next", Box.MessageText.text);
        Tap("Ok Button");
        Wait(0.6f);
        Assert.False(IsShown(Box));
    }

    // MessageBox debug buttons: the debug size and position reach the box, and Reset brings it back to scale 1
    // at (0, 0).
    [Fact]
    public void MessageBox_DebugSizeAndPositionReset()
    {
        Launch();
        Box.Size = 1.5f;
        Box.Position = new Vector2(30, -40);
        foreach (string button in new[] { "SetSize", "SetPosition", "ResetSizeAndPosition" })
        {
            typeof(MessageBox).GetMethod(button, BindingFlags.Instance | BindingFlags.NonPublic, Type.EmptyTypes).Invoke(Box, null);
            Wait(0.6f);
        }
        Assert.Equal(Vector3.one, Box.Screen.localScale);
        Assert.Equal(Vector3.zero, Box.Screen.localPosition);
    }

    // Storage notice: IStorageEvents listeners are told once, two frames after the last change (changes in
    // between restart the wait), and not on idle frames; also for the data put in by the Load button.
    [Fact]
    public void StorageNotice_OnceTwoFramesAfterLastChange()
    {
        Launch();
        StorageListener listener = new StorageListener();
        Singleton<LifeCycleManager>.Instance.IStorageEventsList.AddIfNotNull(listener);

        Data.Coins = 1;
        Data.Diamonds = 1;
        Wait(Player.FrameTime);
        Data.Coins = 2;
        Wait(Player.FrameTime);
        Assert.Empty(listener.Received);
        Wait(Player.FrameTime);
        Assert.Equal(new[] { Data }, listener.Received);
        Wait(1);
        Assert.Single(listener.Received);

        typeof(StorageManagerBase).GetMethod("Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Global.Storage, null);
        Data.Coins = 3;
        Wait(3 * Player.FrameTime);
        Assert.Equal(2, listener.Received.Count);
    }

    // Gift: the countdown shows mm:ss and the fill of the time passed; at zero CLAIM! with the glow; a claim
    // is refused while counting down and without the tutorial finished.
    [Fact]
    public void Gift_CountdownClaimAtZeroAndRefusedClaims()
    {
        Launch(0);
        DateTime due = DateTime.Now.AddMinutes(5).AddSeconds(5.9);
        Data.GiftTime = due;
        Data.IsTutorialFinished = true;
        Wait(1);
        Assert.Equal("05:05", Text("Gift Text"));
        Assert.InRange(Find<Image>("Gift Progress").fillAmount, 0.914f, 0.916f);
        Assert.False(Find<Image>("Gift Glow").enabled);
        Tap("Gift");
        Assert.Equal(due, Data.GiftTime);

        due = DateTime.Now.AddSeconds(-1);
        Data.GiftTime = due;
        Data.IsTutorialFinished = false;
        Wait(0.1f);
        Assert.Equal("CLAIM!", Text("Gift Text"));
        Assert.Equal(1f, Find<Image>("Gift Progress").fillAmount);
        Assert.True(Find<Image>("Gift Glow").enabled);
        Tap("Gift");
        Wait(0.1f);
        Assert.Equal(due, Data.GiftTime);
        Assert.Equal("CLAIM!", Text("Gift Text"));
        Assert.Empty(NotificationManager.Pending);
    }

    // SFX mute: PlaySFX is silent while SFX is muted and plays again once unmuted.
    [Fact]
    public void PlaySFX_SilentWhileMuted()
    {
        Launch();
        AudioSource source = Global.Sound.GetComponent<AudioSource>();

        Data.IsSFXMuted = true;
        Global.Sound.PlaySFX(Global.Sound.GrowSFX, 1f);
        Assert.Equal(0, source.PlayCount);

        Data.IsSFXMuted = false;
        Global.Sound.PlaySFX(Global.Sound.GrowSFX, 1f);
        Assert.Equal(1, source.PlayCount);
    }

    // Life cycle: lowest execution order first, equal orders in the order added, no duplicates or nulls; a
    // broadcast skips the raiser's type and a listener removed before its turn.
    [Fact]
    public void LifeCycleList_OrderedStableUniqueAndSkipsRaiser()
    {
        LifeCycleList<IIAPEvents> list = new LifeCycleList<IIAPEvents>();
        Listener late1 = new Listener("late1"), early = new Listener("early"), late2 = new Listener("late2"), gone = new Listener("gone");
        Raiser raiser = new Raiser("raiser");
        list.AddIfNotNull(late1, executionOrder: 5);
        list.AddIfNotNull(early, executionOrder: -10);
        list.AddIfNotNull(late2, executionOrder: 5);
        list.AddIfNotNull(early, executionOrder: 20);
        list.AddIfNotNull(null);
        list.AddIfNotNull(raiser, affectedEvent: typeof(Raiser), executionOrder: 0);
        list.AddIfNotNull(gone, executionOrder: 30);

        List<string> called = new List<string>();
        list.ForEach(item =>
        {
            called.Add(((Listener)item).Name);
            list.RemoveIfNotNull(gone);
        });

        Assert.Equal(new[] { "early", "late1", "late2" }, called);
    }

    private class Listener : IIAPEvents
    {
        public readonly string Name;

        public Listener(string i_Name) => Name = i_Name;
    }

    private class Raiser : Listener
    {
        public Raiser(string i_Name) : base(i_Name) { }
    }

    private class StorageListener : IStorageEvents
    {
        public readonly List<StorageData> Received = new List<StorageData>();

        public void OnStorage_DataValueChanged(StorageData i_StorageData) => Received.Add(i_StorageData);
    }
}
