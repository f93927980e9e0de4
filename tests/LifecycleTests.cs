/*
 * Checks what happens around the app's lifetime: saving on pause and quit, reloading in a new
 * World from the same folder, catching up on bosses missed while away, scheduling or cancelling
 * notices, and where ad, review and conversion lines appear. The tests send pause, resume and quit
 * through w.Host.Command, backdate gameEndTime to stand for time away, and read both the screen
 * dump and w.Out, the text log where platform calls are written. Queued futureBossPro entries fix
 * the outcome of missed boss fights.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Scripts.Manager;
using UnityEngine;
using Xunit;

/// <summary>Save and resume, offline progress, notifications, ads and review.</summary>
public class LifecycleTests
{
    [Fact]
    public void PauseAndQuitSaveAndTheNextLaunchComesBackWithoutTheTutorial()
    {
        using (var first = World.AfterTutorial(p => { p.deadCount = 4; p.heroID = 2; p.maxHisID = 2; p.CatchItem("2", 2); p.unlockEvent.Add("1"); p.unlockItem.Add("2"); p.seMute = true; }))
        {
            // Pause alone writes game.dat; the gold, boss fight and log entry added after it must
            // reach the next launch through the save on quit.
            first.Host.Command("pause");
            Assert.True(File.Exists(Path.Combine(first.Dir, "game.dat")));
            World.Player.AddPoint(50);
            BattleManager.TriggerEventNoPopup(MasterTableBase<MasterEvent>.instatnce.AllDic["1"]);
            var log = World.Player.appeBoss.Count;
            var (dead, hero, gold) = (World.Player.deadCount, World.Player.heroID, World.Player.point);
            first.Host.Command("quit");

            // A second World on the same folder loads that save, so every value read before quit
            // must come back and the tutorial text must not show.
            using (var next = new World(dir: first.Dir))
            {
                var p = World.Player;
                Assert.Equal((dead, hero, gold, log), (p.deadCount, p.heroID, p.point, p.appeBoss.Count));
                Assert.Equal(2, p.handleItem["2"]);
                Assert.Equal(new[] { "1" }, p.unlockEvent);
                Assert.Equal(new[] { "2" }, p.unlockItem);
                Assert.True(p.seMute);
                Assert.Equal(TSType.over, p.tutorialStep);
                Assert.DoesNotContain("世界が平和", next.Screen());
                Assert.Contains("headerNameTxt: \"" + (dead + 1) + "代目\"", next.Screen());
            }
        }
    }

    [Fact]
    public void ALaunchOrResumeAfterAWhileCatchesUpAndShowsTheBosses()
    {
        // Forty minutes away and a queue of win then loss decide the bosses replayed at launch.
        using (var w = World.AfterTutorial(p => { p.gameEndTime = DateTime.Now.AddMinutes(-40); p.futureBossPro.AddRange(new[] { true, false }); }))
        {
            var screen = w.Screen();
            Assert.Contains("title: \"ボスが出現したゾ！\"", screen);
            // The doubled backslash matches a literal backslash-n in the dump, which separates the
            // two log lines inside one quoted text.
            Assert.Matches("ゴブリン親分に勝利 50の経験値をもらった！\\\\n.*ゴブリン親分に敗北", screen);
            Assert.Equal(1, World.Player.deadCount);
            Assert.Empty(World.Player.futureBossPro);
            w.Tap("okBtn");

            w.Host.Command("pause");
            // Sixteen minutes cover one fifteen-minute slot; with the roll forced to a loss, the
            // held elixir turns it into the win shown, is used up, and the death count stays 1.
            World.Player.gameEndTime = DateTime.Now.AddMinutes(-16);
            World.Player.CatchItem("1");
            BattleManager.globalEventRandom = 1000;
            w.Host.Command("resume");
            w.Wait(0.1);
            Assert.Contains("title: \"ボスが出現したゾ！\"", w.Screen());
            Assert.Contains("に勝利", w.Screen());
            Assert.False(World.Player.handleItem.ContainsKey("1"));
            Assert.Equal(1, World.Player.deadCount);
        }
    }

    [Fact]
    public void BossCatchUpCountsFifteenMinuteSlotsAndTakesQueuedOutcomesFirst()
    {
        using (World.AfterTutorial())
        {
            var p = World.Player;
            p.gameEndTime = DateTime.Now.AddMinutes(-14);
            // Fourteen minutes is short of one slot, so no boss and an empty text, but exp is
            // still gained for the time away.
            Assert.Equal(string.Empty, RefManager.battleManager.BGBossCalc());
            Assert.Empty(p.appeBoss);
            Assert.True(p.exp > 0);

            p.gameEndTime = DateTime.Now.AddMinutes(-40);
            // Forty minutes give slots at 15 and 30 minutes, and the queued outcomes are taken in
            // order: loss first, then win.
            p.futureBossPro.AddRange(new[] { false, true });
            var text = RefManager.battleManager.BGBossCalc();
            // Each line of the text ends with a newline, so two lines split into three parts.
            Assert.Equal(2, text.Split('\n').Length - 1);
            Assert.True(text.IndexOf("敗北") < text.IndexOf("勝利"));
            var after = World.Player;
            Assert.Equal(1, after.deadCount);
            Assert.Equal(new[] { false, true }, after.appeBoss.Select(a => a.Value.isWin));
            // Slot times start one second after gameEndTime; p still holds the time the slots were
            // counted from.
            Assert.Equal(new DateTime[] { p.gameEndTime.AddSeconds(1).AddMinutes(15), p.gameEndTime.AddSeconds(1).AddMinutes(30) }, after.appeBoss.Select(a => a.Value.appeTime));
        }
    }

    [Fact]
    public void PausingSchedulesTheNoticesAndKeepsTheSimulatedBosses()
    {
        using (var w = World.AfterTutorial(p => { p.CatchItem("2"); p.unlockEvent.Add("1"); p.FireEvent("1"); p.unlockEvent.Add("2"); p.FireEvent("2"); }))
        {
            w.Host.Command("pause");
            // The first platform call cancels every notice id joined by underscores, before new
            // ones are added.
            var lines = w.Out.ToString().Split('\n').Where(l => l.StartsWith("[Android]")).ToList();
            Assert.Equal("[Android] com.sdk.PushPlugin.RemoveNotification(com.unity3d.player.UnityPlayer.currentActivity, \"10001_10011_10012_10021_10031_10032\")", lines[0]);
            // Each quest fired and each item held gets its own notice, told apart by its text id,
            // delay and final id.
            Assert.Contains("AddNotification(com.unity3d.player.UnityPlayer.currentActivity, \"" + LanguageJP.LevelUpID + "\", 90", w.Out.ToString());
            Assert.Contains(lines, l => l.Contains("\"" + LanguageJP.ItemID2 + "\"") && l.EndsWith(", 10032)"));
            Assert.Contains(lines, l => l.Contains("\"" + LanguageJP.EventID + "\", 180") && l.EndsWith(", 10011)"));
            Assert.Contains(lines, l => l.Contains("\"" + LanguageJP.EventID + "\", 360") && l.EndsWith(", 10012)"));
            // Pause also fills 100 future boss outcomes and saves them, as the reload shows.
            Assert.Equal(100, World.Player.futureBossPro.Count);
            Assert.Equal(100, PlayerDataLogic.Load().futureBossPro.Count);
        }
    }

    [Fact]
    public void WithNoticesOffQuittingOnlyCancelsThem()
    {
        using (var w = World.AfterTutorial(p => p.pushNoti = false))
        {
            w.Host.Command("quit");
            var lines = w.Out.ToString().Split('\n').Where(l => l.StartsWith("[Android]")).ToList();
            // With notices off, quitting still cancels the old ones but schedules none.
            Assert.Single(lines);
            Assert.Contains("RemoveNotification", lines[0]);
            Assert.Equal(PushManager.AllEventStr(), "10001_10011_10012_10021_10031_10032");
        }
    }

    [Fact]
    public void BannersInterstitialsReviewAndConversionShowWhereTheyShould()
    {
        using (var w = World.AfterTutorial())
        {
            // The footer banner is logged at launch; opening the shop shows a full-screen ad.
            Assert.Contains("[Zucks] banner shown 320x50 frame YOUR_ZUCKS_FOOTER_BANNER_FRAME_ID", w.Out.ToString());
            w.Tap("shopPageBtn");
            Assert.Contains("[Zucks] interstitial shown frame YOUR_ZUCKS_INTERSTITIAL_FRAME_ID", w.Out.ToString());
            w.Tap("homePageBtn");
            BattleManager.globalEventRandom = 0;
            BattleManager.TriggerEvent(MasterTableBase<MasterEvent>.instatnce.AllDic["1"]);
            w.Wait(0.1);
            // After a boss result the larger inner banner is the last line logged; closing the
            // result restores the footer and then shows a full-screen ad.
            Assert.EndsWith("[Zucks] banner shown 320x250 frame YOUR_ZUCKS_INNER_BANNER_FRAME_ID bottom 100\n", w.Out.ToString());
            w.Tap("EventResultContentButton");
            Assert.Contains("[Zucks] banner shown 320x50 frame YOUR_ZUCKS_FOOTER_BANNER_FRAME_ID bottom 0\n[Zucks] interstitial", w.Out.ToString());
            RefManager.battleManager.ShowPreview("review?");
            w.Tap("okBtn");
            // Agreeing to the review prompt opens the store page.
            Assert.Contains("[OpenURL] market://details?id=com.example.game", w.Out.ToString());
            w.Host.Command("pause");
            w.Host.Command("resume");
            // Resuming after a pause logs the conversion line last.
            Assert.EndsWith("[Zucks] conversion YOUR_ZUCKS_CONVERSION_CODE YOUR_ZUCKS_CONVERSION_KEY\n", w.Out.ToString());
        }
    }
}
