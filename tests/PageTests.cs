/*
 * Covers the shop, quest, library, sharing and settings pages by tapping through them in the test
 * World and reading the screen dump, and checks the player rules behind them directly. Warrior
 * gives a setup with hero 2, full exp and a chosen amount of gold, which the shop tests need; Row
 * narrows the dump to one list entry. The traces show the prices: item 3 unlocks for 500, item 2
 * for 200, the elixir costs 300, quest 1 100, and item 2 sells for 100 each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scripts.Manager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shop, quests, library, sharing and settings, and the rules they rest on.</summary>
public class PageTests
{
    static Action<PlayerDataLogic> Warrior(int gold)
    {
        // Adds gold minus the current point, a negative amount when gold is lower, so point ends
        // exactly at gold.
        return p => { p.heroID = 2; p.maxHisID = 2; p.exp = p.expMax; p.AddPoint(gold - p.point); };
    }

    static string Row(World w, string objectName, int nth = 0)
    {
        var lines = w.Screen().Split('\n').ToList();
        // Takes the nth line whose trimmed text starts with objectName and a colon and returns it
        // with the next three, enough for the name and state fields of one entry; ElementAt throws
        // if there are fewer matches.
        int at = lines.Select((l, i) => (l, i)).Where(x => x.l.Trim().StartsWith(objectName + ":")).ElementAt(nth).i;
        return string.Join("\n", lines.Skip(at).Take(4));
    }

    [Fact]
    public void ShopUnlocksAnItemBuysTheElixirRefusesWithoutGoldAndUnlocksQuests()
    {
        using (var w = World.AfterTutorial(Warrior(1000)))
        {
            w.Tap("shopPageBtn");
            // Item 3 unlocks for 500 of the 1000 gold, and its name then counts how many more the
            // chapter still gives.
            Assert.Equal(8, World.All<ShopScrollItem>().Count);
            Assert.Contains("\"魔法の書\"", Row(w, "ShopScrollItem"));
            Assert.Contains("itemAbleTxt: \"NEW\"", Row(w, "ShopScrollItem"));
            Assert.Contains("\"？？？\"", Row(w, "ShopScrollItem", 1));
            w.Tap("ShopScrollItem");
            w.Tap("Item_Yes_Btn");
            Assert.Equal(500, World.Player.point);
            Assert.Contains("3", World.Player.unlockItem);
            Assert.Contains("レビューしてくれるかな", w.Screen());
            w.Tap("okBtn");
            Assert.Contains("[OpenURL] market://", w.Out.ToString());
            Assert.Contains("\"魔法の書（あと1個）\"", w.Screen());

            // The elixir costs 300, so 500 leaves 200; a second try at 200 is refused with a
            // notice and changes nothing.
            w.Tap("elix");
            w.Tap("Item_Yes_Btn");
            Assert.Equal((200, 1), (World.Player.point, World.Player.handleItem["1"]));
            w.Tap("elix");
            w.Tap("Item_Yes_Btn");
            Assert.Contains("title: \"注意\"", w.Screen());
            Assert.Contains("message: \"Goldが足りないぞ！\"", w.Screen());
            Assert.Equal((200, 1), (World.Player.point, World.Player.handleItem["1"]));
            w.Tap("okBtn");

            // Quest 1 unlocks for 100 of the 200 left, and its shop entry is then shown off.
            w.Tap("Shop_Event_Btn");
            w.Tap("ShopScrollItem_Tutorial");
            w.Tap("Item_Yes_Btn");
            Assert.Equal(new[] { "1" }, World.Player.unlockEvent);
            Assert.Equal(100, World.Player.point);
            Assert.Contains("[ShopScrollItem_Tutorial] (off)", w.Screen());
        }
    }

    [Fact]
    public void ItemNamesCountWhatTheChapterStillGivesOrWhatIsHeld()
    {
        using (var w = World.AfterTutorial(p => { Warrior(0)(p); p.unlockItem.AddRange(new[] { "2", "3" }); p.CatchItem("2", 2); }))
        {
            w.Tap("shopPageBtn");
            Assert.Contains("\"オートエリクサー\"", w.Screen());
            // Held items show their count in parentheses after two spaces; an unlocked item not
            // held shows how many more the chapter gives.
            Assert.Contains("\"ひのきの枝  (2)\"", w.Screen());
            Assert.Contains("\"魔法の書（あと1個）\"", w.Screen());
            World.Player.CatchItem("3", 3);
            World.Player.CatchItem("1");
            // Tapping the tab again redraws the list, so the items caught above show after it.
            w.Tap("Shop_Item_Btn");
            Assert.Contains("\"魔法の書  (3)\"", w.Screen());
            Assert.Contains("\"オートエリクサー  (1)\"", w.Screen());
        }
    }

    [Fact]
    public void QuestsLeadToTheShopWinOrKillAndCoolDownUntilTheAd()
    {
        using (var w = World.AfterTutorial())
        {
            w.Tap("adPageBtn");
            // With no quest unlocked, the quest page offers a button that leads to the shop's
            // quest list.
            Assert.Contains("eventEmptyTxt: \"クエストアンロックはこちら\"", w.Screen());
            w.Tap("eventEmptyBtn");
            Assert.Contains("\"ゴブリン退治\"", Row(w, "ShopScrollItem_Tutorial"));
            w.Tap("ShopScrollItem_Tutorial");
            w.Tap("Item_Yes_Btn");

            w.Tap("adPageBtn");
            var ticker = World.All<Text>().First(t => t.name == "WarningTxt").transform.localPosition.x;
            w.Wait(1);
            // The warning ticker moves 120 units left each second.
            Assert.Equal(ticker - 120, World.All<Text>().First(t => t.name == "WarningTxt").transform.localPosition.x);
            w.Tap("EventScrollItem");
            Assert.Contains("itemProTxt: \"成功率：50%\"", w.Screen());
            BattleManager.globalEventRandom = 0;
            w.Tap("Item_Yes_Btn");
            // Roll 0 wins the quest: 50 exp, rounded since exp is a float, and 200 gold.
            Assert.Equal((50f, 200), ((float)Math.Round(World.Player.exp), World.Player.point));
            Assert.Contains("★クエストクリア！★", w.Screen());
            w.Tap("EventResultContentButton");

            w.Tap("adPageBtn");
            w.Tap("EventScrollItem");
            // The 30-minute cooldown may already read 29:5x if a second has passed.
            Assert.Matches("回復まで 00:(30:00|29:5)", w.Screen());
            Assert.Contains("\"広告を見て回復\"", w.Screen());
            // Watching the ad, confirmed with ok, logs the quest ad and clears the cooldown, so
            // the button offers the challenge again.
            w.Tap("Item_Yes_Btn");
            w.Tap("okBtn");
            Assert.Contains("[Zucks] interstitial shown frame YOUR_ZUCKS_EVENT_INTERSTITIAL_FRAME_ID", w.Out.ToString());
            Assert.Contains("\"挑戦する！\"", w.Screen());

            BattleManager.globalEventRandom = 1000;
            // Roll 1000 loses and kills the hero; the fail image closes on tap and leaves the
            // music unmuted.
            w.Tap("Item_Yes_Btn");
            Assert.Equal(1, World.Player.deadCount);
            Assert.Contains("failImg", w.Screen());
            w.Tap("failImg");
            Assert.DoesNotContain("failImg", w.Screen());
            Assert.False(RefManager.audioManager.bgmAS.mute);
        }
    }

    [Fact]
    public void LibraryListsTheLogNewestFirstAndItsEntriesShareTheirText()
    {
        var log = new Action<PlayerDataLogic>(p =>
        {
            Warrior(0)(p);
            p.unlockEvent.Add("1");
            // Two boss log entries, a loss with reason 4 and a win a day later, feed the library
            // log.
            p.appeBoss.Add(new KeyValuePair<string, PlayerDataLogic.BossAppear>("1", new PlayerDataLogic.BossAppear(new DateTime(2026, 3, 1, 10, 0, 0), false, 1) { reason = 4 }));
            p.appeBoss.Add(new KeyValuePair<string, PlayerDataLogic.BossAppear>("1", new PlayerDataLogic.BossAppear(new DateTime(2026, 3, 2, 10, 0, 0), true, 1)));
        });
        using (var w = World.AfterTutorial(log))
        {
            w.Tap("guidePageBtn");
            var content = World.All<Text>().First(t => t.name == "libBossContentTxt").text;
            Assert.True(content.IndexOf("3月2日") < content.IndexOf("3月1日"));
            Assert.Contains("ゴブリン親分に勝利", content);
            Assert.Contains(LanguageJP.Boss_Fail_Reason[4], content);

            var heroes = World.All<LibScrollItem>();
            // Eight heroes, two reachable with maxHisID 2; the third is drawn black and the last
            // shows the secret sprite.
            Assert.Equal(8, heroes.Count);
            Assert.Equal(2, heroes.Count(h => h.GetComponent<Button>().interactable));
            Assert.Equal(Color.black, heroes[2].itemImg.color);
            Assert.Equal("secret", heroes[7].itemImg.sprite.name);
            w.Tap("LibHeroScrollItem");
            Assert.Contains("itemNameTxt: \"剣士\"", w.Screen());
            w.Tap("itemTwitterBtn");
            Assert.Contains("駆け出しの剣士として冒険中！", World.All<InputField>().Single().text);
            w.Tap("cancleBtn");

            w.Tap("scrollViewPageMonsterBtn");
            var monsters = World.All<LibScrollItem>();
            // The monster list holds 8 monsters and 4 bosses; only monsters 1 to 3 and boss 1 are
            // enabled, their ids read by the type of itemData.
            Assert.Equal(8 + 4, monsters.Count);
            Assert.Equal(new[] { "1", "2", "3", "1" }, monsters.Where(m => m.GetComponent<Button>().interactable).Select(m => ((MasterBase)m.itemData).GetType() == typeof(MasterBoss) ? ((MasterBoss)m.itemData).ID : ((MasterMonster)m.itemData).ID));
            w.Tap("scrollViewPageItemBtn");
            Assert.Single(World.All<LibScrollItem>(), i => i.GetComponent<Button>().interactable);
        }
    }

    [Fact]
    public void SharingPostsTheScreenshotAndTheComposerCountsTo140()
    {
        using (var w = World.AfterTutorial())
        {
            w.Tap("twitterBtn");
            // Cancelling the share leaves the speed at 1; confirming raises it to 20 and posts the
            // first share with a screenshot.
            w.Tap("cancleBtn");
            Assert.Equal(1f, RefManager.battleManager.speedUpHero);
            w.Tap("twitterBtn");
            w.Tap("okBtn");
            Assert.Equal(20f, RefManager.battleManager.speedUpHero);
            Assert.Matches("\\[Twitter\\] post \".*【1回】.*\" image [1-9][0-9]* bytes", w.Out.ToString());

            var composer = RefManager.resourceManager.LoadPrefab<TwitterPopupContent>("PopupContents/TwitterPopupContent");
            composer.InitData(null, "hello");
            RefManager.pageManager.PushPopupPage(composer.gameObject);
            // With hello the counter shows 140 - 5 = 135; 141 letters give -1 and disable posting,
            // 140 give 0 and enable it.
            Assert.Equal("135", composer.contentCountTxt.text);
            w.Host.Type("contentTxt", new string('a', 141));
            Assert.Equal(("-1", false), (composer.contentCountTxt.text, composer.postBtn.interactable));
            w.Host.Type("contentTxt", new string('a', 140));
            Assert.Equal(("0", true), (composer.contentCountTxt.text, composer.postBtn.interactable));
            // Posting from the composer with no image logs 0 bytes; with two posts today, today's
            // count is 2.
            w.Tap("postBtn");
            Assert.Contains("[Twitter] post \"" + new string('a', 140) + "\" image 0 bytes", w.Out.ToString());
            Assert.Contains("message: \"投稿しました\"", w.Screen());
            Assert.Equal(2, World.Player.speedUp.Values.Single());
        }
    }

    [Fact]
    public void SettingsAreKeptOnYesAndDroppedOnNo()
    {
        using (var w = World.AfterTutorial())
        {
            w.Tap("soundBtn");
            w.Tap("bgmBtn");
            w.Tap("seBtn");
            Assert.Contains("bgmBtnTxt: \"OFF\"", w.Screen());
            // Toggles are only staged until the popup closes: no leaves both mutes off.
            w.Tap("noBtn");
            Assert.False(World.Player.bgmMute || World.Player.seMute);

            w.Tap("soundBtn");
            Assert.Contains("bgmBtnTxt: \"ON\"", w.Screen());
            w.Tap("bgmBtn");
            w.Tap("seBtn");
            w.Tap("pushBtn");
            // yes keeps them, mutes both audio sources and, with notices turned off, cancels all
            // of them.
            w.Tap("yesBtn");
            Assert.Equal((true, true, false), (World.Player.bgmMute, World.Player.seMute, World.Player.pushNoti));
            Assert.True(RefManager.audioManager.bgmAS.mute);
            Assert.True(RefManager.audioManager.seAS.mute);
            Assert.Contains("[Android] com.sdk.PushPlugin.RemoveNotification(com.unity3d.player.UnityPlayer.currentActivity, \"" + PushManager.AllEventStr() + "\")", w.Out.ToString());
        }
    }

    [Fact]
    public void SpendingRulesNeedGoldAndTheRightHero()
    {
        using (World.AfterTutorial(Warrior(250)))
        {
            var p = World.Player;
            // Trace at 250 gold: CanUnlockItem says yes to item 3 but UnlockItem fails, so gold is
            // tested by the unlock itself; item 2 costs 200, leaving 50, and cannot be unlocked
            // twice; quest 1 fails at 50.
            Assert.False(p.CanUnlockItem("4"));
            Assert.True(p.CanUnlockItem("3"));
            Assert.False(p.UnlockItem("3"));
            Assert.True(p.UnlockItem("2"));
            Assert.False(p.UnlockItem("2"));
            Assert.Equal(50, p.point);
            Assert.False(p.UnlockEvent("1"));
            p.AddPoint(250);
            // At 300 gold quest 1 leaves 200, two of item 2 at 100 each leave 0, and the elixir is
            // refused.
            Assert.True(p.UnlockEvent("1"));
            Assert.True(p.BuyItem("2", 2));
            Assert.False(p.BuyItem("1"));
            Assert.Equal((0, 2), (p.point, p.handleItem["2"]));
            Assert.True(p.UseItem("2", 2));
            // Using both copies removes the key; with none held, UseItem fails.
            Assert.False(p.handleItem.ContainsKey("2"));
            Assert.False(p.UseItem("2"));
            // Item 3 also needs full exp.
            p.exp = 0;
            Assert.False(p.CanUnlockItem("3"));
        }
    }

    [Fact]
    public void QuestCooldownRunsFromTheLastFireUntilReset()
    {
        using (World.AfterTutorial())
        {
            var p = World.Player;
            // CanFireEvent returns the seconds still to wait on a 30-minute cooldown: 0 before
            // firing, 1799 or 1800 just after, 0 once 31 minutes have passed or after
            // ResetEventTime.
            Assert.Equal(0, p.CanFireEvent("1", 30));
            p.FireEvent("1");
            Assert.InRange(p.CanFireEvent("1", 30), 1799, 1800);
            p.lastEventDates["1"] = DateTime.Now.AddMinutes(-31);
            Assert.Equal(0, p.CanFireEvent("1", 30));
            p.FireEvent("1");
            p.ResetEventTime("1");
            Assert.Equal(0, p.CanFireEvent("1", 30));
        }
    }

    [Fact]
    public void FeverFromSharingIsGrantedTwiceADay()
    {
        using (World.AfterTutorial())
        {
            var p = World.Player;
            // Yesterday's count of 2 does not block today: two shares give fever, the third does
            // not, and the old day's entry is dropped.
            p.speedUp.Add(DateTime.Now.AddDays(-1).ToString("yyMMdd"), 2);
            Assert.True(p.TwitterSpeedUp());
            Assert.True(p.TwitterSpeedUp());
            Assert.False(p.TwitterSpeedUp());
            Assert.Single(p.speedUp);
        }
    }
}
