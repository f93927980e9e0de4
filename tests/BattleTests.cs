/*
 * Drives the idle battle, the boss fight and evolution through the test World, and calls the
 * player and battle rules behind them directly. Each test builds a world already past the
 * tutorial, adjusting the player first through the lambda. It then advances simulated seconds with
 * Wait, taps objects by name and reads the text dump that Screen returns. Game state is checked
 * through World.Player and the managers reached via RefManager. Boss and quest outcomes are forced
 * through the static BattleManager.globalEventRandom: in these tests 0 gives a win and 1000 a
 * loss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Scripts.Manager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The idle battle, the boss fight and the evolution, and the rules they rest on.</summary>
public class BattleTests
{
    /// <summary>
    /// Lists the live monsters: VallevelCommon objects whose master data is a MasterMonster,
    /// leaving out those already in the Deathing state, so a count taken right after spawning sees
    /// only the ones still fighting.
    /// </summary>
    static List<VallevelCommon> Monsters()
    {
        return World.All<VallevelCommon>().Where(v => v.masterData is MasterMonster && v.MonStatus != VallevelCommon.statusEnum.Deathing).ToList();
    }

    /// <summary>
    /// Returns the quoted value of the first screen line whose trimmed text starts with the field
    /// and a colon, e.g. headerExpTxt: "42/100" gives 42/100; First throws when no such line is on
    /// screen.
    /// </summary>
    static string Header(World w, string field)
    {
        var line = w.Screen().Split('\n').First(l => l.Trim().StartsWith(field + ":"));
        return line.Substring(line.IndexOf('"')).Trim('"');
    }

    [Fact]
    public void MonstersSpawnAndFallATappedOneIsNextAndItemsAreCaught()
    {
        using (var w = World.AfterTutorial(p => p.unlockItem.Add("2")))
        {
            // Backdating the battle start by ten seconds is what lets the half-second wait below
            // already find five monsters.
            RefManager.battleManager.startVallevelTime = DateTime.Now.AddSeconds(-10);
            w.Wait(0.5);
            var spawned = Monsters();
            Assert.Equal(5, spawned.Count);
            var tapped = spawned.Last();
            // Tapping a monster marks it as the heroes' chosen target; the loop then waits in
            // tenth-second steps until it falls.
            w.Tap(tapped.name);
            Assert.True(RefManager.battleManager.heroes.targetBeenClick);
            while (tapped.MonStatus != VallevelCommon.statusEnum.Deathing) w.Wait(0.1);
            // No more than two dead at that point means the tapped monster, the last one spawned,
            // was fought next rather than after the others.
            Assert.True(spawned.Count(m => m.MonStatus == VallevelCommon.statusEnum.Deathing) <= 2);
            w.Wait(20);
            Assert.True(World.Player.exp >= 25);
            // Fixed values make the header predictable: exp 42 against the first hero's maximum of
            // 100, and 107G, which means the gold held just before AddPoint(7) was 100.
            World.Player.exp = 42;
            World.Player.AddPoint(7);
            Assert.Equal(("42/100", "107G"), (Header(w, "headerExpTxt"), Header(w, "headerPointTxt")));

            // Waits up to 120 simulated seconds, one at a time, for a dropped item; item 2 was
            // unlocked in the setup, so tapping its object puts one in the hand.
            for (int i = 0; i < 120 && RefManager.battleManager.items.Count == 0; i++) w.Wait(1);
            w.Tap("Item/023Branch");
            Assert.Equal(1, World.Player.handleItem["2"]);
        }
    }

    [Fact]
    public void BossComesAfterAMinuteAndTwentyTapsWinItWithARecordAndFever()
    {
        using (var w = World.AfterTutorial(p => p.unlockEvent.Add("1")))
        {
            // Being on the shop page when the boss arrives is what makes the home button show the
            // warning mark.
            w.Tap("shopPageBtn");
            w.Wait(61);
            var boss = RefManager.battleManager.hasBoss;
            Assert.NotNull(boss);
            Assert.Contains("homeWarningTxt: \"!\"", w.Screen());
            w.Tap("homePageBtn");
            w.Wait(2);
            Assert.Equal(1f, RefManager.body.bg2.color.a);
            // Twenty taps on the boss give the 20 HITS counter; after the fight that count is kept
            // as maxTapCount and the new-record message shows.
            for (int i = 0; i < 20; i++) w.Tap(boss.name);
            Assert.Contains("<size=120>20</size><size=60>HITS！</size>", w.Screen());
            w.Wait(10);
            Assert.Null(RefManager.battleManager.hasBoss);
            Assert.True(World.Player.appeBoss.Last().Value.isWin);
            Assert.Equal(300, World.Player.point);
            Assert.Equal(20, World.Player.maxTapCount);
            Assert.Contains("最高HIT記録更新じゃ", w.Screen());
            // Winning also raises speedUpHero to 20, and the last check shows it back at 1 after
            // thirty seconds on the result page.
            Assert.Equal(20f, RefManager.battleManager.speedUpHero);
            w.Wait(1);
            Assert.Contains(World.All<Image>(), i => i.name == "HeroShadow");
            w.Tap("okBtn");
            Assert.Contains("★★YOU WIN!!★★", w.Screen());
            w.Tap("EventResultContentButton");
            w.Wait(30);
            Assert.Contains("tweetしますか", w.Screen());
            Assert.Equal(1f, RefManager.battleManager.speedUpHero);
        }
    }

    [Fact]
    public void AnUntappedBossCanKillTheHeroAndTheNextGenerationStarts()
    {
        // The elixir, item 1, is caught and used up at once, so none is held when the fight is
        // decided, and 1000 forces the loss.
        using (var w = World.AfterTutorial(p => { p.heroID = 2; p.maxHisID = 2; p.CatchItem("1"); p.UseItem("1"); }))
        {
            BattleManager.globalEventRandom = 1000;
            // Seventy seconds cover the boss's arrival after a minute and its fight, with no taps
            // on it.
            w.Wait(70);
            Assert.Null(RefManager.battleManager.hasBoss);
            var p = World.Player;
            Assert.Equal(1, p.deadCount);
            // The death starts a new generation: the hero drops back to 1, the header shows the
            // second generation, and the logged failure reason is on the result page.
            Assert.Equal(1, p.heroID);
            Assert.Equal(300, p.point);
            Assert.False(p.appeBoss.Last().Value.isWin);
            var reason = LanguageJP.Boss_Fail_Reason[p.appeBoss.Last().Value.reason];
            Assert.Contains(reason, w.Screen());
            Assert.Contains("2代目", w.Screen());
            w.Tap("EventResultContentButton");
            Assert.Contains("headerRankTxt: \"ランク　剣士\"", w.Screen());
        }
    }

    [Fact]
    public void FullExpAndTheItemsEvolveTheHero()
    {
        // exp 299 is one short of hero 2's maximum of 300 and item 3 is held, so a few seconds of
        // fighting evolve the hero to 3.
        using (var w = World.AfterTutorial(p => { p.heroID = 2; p.maxHisID = 2; p.exp = 299; p.CatchItem("3"); }))
        {
            RefManager.battleManager.startVallevelTime = DateTime.Now.AddSeconds(-3);
            w.Wait(5);
            Assert.Equal(3, World.Player.heroID);
            Assert.Contains("オメデトウ！勇者が魔法剣士に進化したぞ", w.Screen());
            w.Tap("EventResultContentButton");
            Assert.Contains(LanguageJP.Level_Up_Txt["2"][0], w.Screen());
            // One skip per level-up text line clears the whole story before the unlocked stages
            // are checked.
            for (int i = 0; i < LanguageJP.Level_Up_Txt["2"].Count; i++) w.Tap("skipBtn");
            Assert.Equal(new[] { "2", "3", "4" }, World.Player.unlockVallevel);
            // Backdating the start again makes a stage from the newly unlocked list spawn within
            // the one-second wait.
            RefManager.battleManager.startVallevelTime = DateTime.Now.AddSeconds(-3);
            w.Wait(1);
            Assert.Contains(World.All<Button>(), b => b.name.StartsWith("Vallevel/00"));
        }
    }

    [Fact]
    public void LevelUpNeedsFullExpAndTheItemsOnlyAboveTheBestHeroSoFar()
    {
        using (World.AfterTutorial())
        {
            var p = World.Player;
            // Trace: hero 1 fails first for lack of exp, then for lack of item 2, and passes once
            // it is caught; LevelUp then returns the next hero, resets exp to 0 and raises expMax
            // to 300.
            Assert.False(p.CanLevelUp());
            p.exp = p.expMax;
            Assert.False(p.CanLevelUp());
            p.CatchItem("2");
            Assert.True(p.CanLevelUp());
            Assert.Equal("戦士", p.LevelUp().Name);
            Assert.Equal((2, 2, 0f, 300), (p.heroID, p.maxHisID, p.exp, p.expMax));

            // Back at hero 1, below maxHisID 2, a level-up is allowed with no items, since items
            // are asked only above the best hero reached; hero 8 is the last and cannot rise.
            p.heroID = 1;
            p.exp = p.expMax;
            p.handleItem.Clear();
            Assert.True(p.CanLevelUp());
            p.heroID = 8;
            p.exp = p.expMax;
            Assert.False(p.CanLevelUp());
            Assert.True(p.IsMaxLevel());

            var hero = new MasterHeroe();
            // The underscore lists pair up position by position and the 0 entry is dropped, giving
            // item 2 once and item 3 four times.
            hero.Load(new Dictionary<string, string> { { "ItemID", "0_2_3" }, { "ItemCount", "0_1_4" } });
            Assert.Equal(new Dictionary<string, int> { { "2", 1 }, { "3", 4 } }, hero.AccessItemCounts());
        }
    }

    [Fact]
    public void TweensRunOnTheClockAndMoveToTheLastTargetGiven()
    {
        using (var w = World.AfterTutorial())
        {
            var img = new GameObject("fade").AddComponent<Image>();
            var anim = AnimCommon.GetAnim(img.gameObject);
            // Fades alpha from 1 to 0 over one second, so at the halfway wait it is about 0.5.
            anim.AddAnimAlpah(new Color(1, 1, 1, 0), 1);
            w.Wait(0.5);
            Assert.InRange(img.color.a, 0.4f, 0.6f);

            var target = new GameObject("target");
            target.transform.localPosition = new Vector3(100, 0, 0);
            anim.AddAnimPos(target.transform, Vector3.zero, 1000);
            w.Wait(0.1);
            // The second AddAnimPos replaces the first target, and the image is exactly at x = -50
            // after the next 0.1 s.
            anim.AddAnimPos(new Vector3(-50, 0, 0), 1000);
            w.Wait(0.1);
            Assert.Equal(-50f, img.transform.localPosition.x);
        }
    }

    [Fact]
    public void BloodlineSpeedsComeFromTheTableInterpolatedAndCappedAt300()
    {
        using (World.AfterTutorial())
        {
            var p = World.Player;
            // deadCount 9 and 29 read or interpolate the bloodline table: 1.3 and 1.2, then 1.55
            // and 1.4 compared to three decimals; 500 runs past the table and both speeds stop at
            // 3.
            p.deadCount = 9;
            p.InitBloodline();
            Assert.Equal((1.3f, 1.2f), (p.speedData.em, p.speedData.sm));
            p.deadCount = 29;
            p.InitBloodline();
            Assert.Equal(1.55f, p.speedData.em, 3);
            Assert.Equal(1.4f, p.speedData.sm, 3);
            p.deadCount = 500;
            p.InitBloodline();
            Assert.Equal((3f, 3f), (p.speedData.em, p.speedData.sm));
        }
    }

    [Fact]
    public void DeathKeepsTheCollectionAndStartsTheHeroOver()
    {
        using (World.AfterTutorial())
        {
            var p = World.Player;
            p.heroID = 3;
            p.maxHisID = 3;
            p.exp = 20;
            p.AddPoint(50);
            p.CatchItem("2");
            p.unlockEvent.Add("1");
            p.unlockItem.Add("2");
            p.bgmMute = true;
            p.maxTapCount = 12;
            // Firing quest 1 stamps lastEventDates, which must survive the death.
            p.FireEvent("1");
            var next = p.Death();
            Assert.Equal((1, 1, 0f, 100), (next.deadCount, next.heroID, next.exp, next.expMax));
            // 150 is the gold held at death, and Death adds 400 to it.
            Assert.Equal(150 + 400, next.point);
            Assert.Equal(1, next.handleItem["2"]);
            Assert.Equal(new[] { "1" }, next.unlockEvent);
            Assert.Equal(new[] { "2" }, next.unlockItem);
            Assert.Equal((3, 12, true, TSType.over), (next.maxHisID, next.maxTapCount, next.bgmMute, next.tutorialStep));
            Assert.True(next.lastEventDates.ContainsKey("1"));
            // A new life resets the stage list to 1 and 2 while keeping the collection, unlocks,
            // best hero, tap record and settings.
            Assert.Equal(new[] { "1", "2" }, next.unlockVallevel);
        }
    }

    [Fact]
    public void AddExpStopsAtTheMaximumAndReturnsTheOverflow()
    {
        using (World.AfterTutorial())
        {
            var p = World.Player;
            p.exp = 0;
            // With expMax 100, adding 60 to 0 leaves nothing over; adding 60 again stops at 100
            // and returns the 20 left. The tuple reads p.exp before AddExp runs, since its
            // elements are evaluated left to right.
            Assert.Equal(0f, p.AddExp(60));
            Assert.Equal((60f, 20f), (p.exp, p.AddExp(60)));
            Assert.Equal(100f, p.exp);
        }
    }

    [Fact]
    public void WeightedPicksFollowTheTables()
    {
        using (World.AfterTutorial(p => { p.unlockItem.Add("2"); p.unlockItem.Add("3"); p.unlockEvent.Add("2"); }))
        {
            var bm = RefManager.battleManager;
            // GetProMonster is private, so it is reached by reflection; 1000 picks give monster 1
            // between 600 and 800 times and nothing but 1 or 2.
            var pick = typeof(BattleManager).GetMethod("GetProMonster", BindingFlags.NonPublic | BindingFlags.Instance);
            var monsters = Enumerable.Range(0, 1000).Select(i => ((MasterMonster)pick.Invoke(bm, null)).ID).ToList();
            Assert.InRange(monsters.Count(id => id == "1"), 600, 800);
            Assert.Equal(1000, monsters.Count(id => id == "1" || id == "2"));

            // InitItemPro runs before GetItem; every pick here is item 2.
            bm.InitItemPro();
            Assert.All(Enumerable.Range(0, 50), i => Assert.Equal("2", bm.GetItem().ID));

            // InitFGBossLogic rebuilds the quest weights from unlockEvent, so it is called again
            // after each change; the ranges leave room for random spread, e.g. quest 3 in 1500 to
            // 1850 of 5000 picks.
            bm.InitFGBossLogic();
            var events = Enumerable.Range(0, 1000).Select(i => bm.GetFGBossLogicEvent().ID).ToList();
            Assert.Equal(1000, events.Count(id => id == "2"));
            World.Player.unlockEvent.Add("1");
            bm.InitFGBossLogic();
            events = Enumerable.Range(0, 1000).Select(i => bm.GetFGBossLogicEvent().ID).ToList();
            Assert.InRange(events.Count(id => id == "1"), 480, 630);
            World.Player.unlockEvent.Remove("2");
            World.Player.unlockEvent.Add("3");
            bm.InitFGBossLogic();
            events = Enumerable.Range(0, 5000).Select(i => bm.GetFGBossLogicEvent().ID).ToList();
            Assert.InRange(events.Count(id => id == "3"), 1500, 1850);
        }
    }

    [Fact]
    public void BossOutcomesFollowTheRollAndTheElixirSavesAFight()
    {
        using (World.AfterTutorial())
        {
            var boss = MasterTableBase<MasterEvent>.instatnce.AllDic["1"];
            World.Player.exp = 0;
            BattleManager.globalEventRandom = 0;
            // Roll 0 wins: 50 exp and 300 gold, no death.
            Assert.True(BattleManager.TriggerEventNoPopup(boss, DateTime.Now, 1).isWin);
            Assert.Equal((50f, 300, 0), (World.Player.exp, World.Player.point, World.Player.deadCount));

            BattleManager.globalEventRandom = 1000;
            // Roll 1000 loses: the death count goes to 1 and gold to 400.
            Assert.False(BattleManager.TriggerEventNoPopup(boss, DateTime.Now, 1).isWin);
            Assert.Equal((1, 400), (World.Player.deadCount, World.Player.point));

            World.Player.CatchItem("1");
            // With the fourth argument true, a held elixir turns the forced loss into a win and is
            // used up; each of the three calls adds one entry to appeBoss, the loss included.
            Assert.True(BattleManager.TriggerEventNoPopup(boss, DateTime.Now, 1, true).isWin);
            Assert.False(World.Player.handleItem.ContainsKey("1"));
            Assert.Equal(3, World.Player.appeBoss.Count);
        }
    }
}
