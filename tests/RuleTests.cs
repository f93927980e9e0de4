/*
 * Exercises the game's core rules with xUnit facts. Each fact except the master table one builds
 * its own World inside a using block, so setup and teardown bracket the whole test. The tests
 * drive managers reached through RefManager and World.Player, then check counters, active flags
 * and reloaded data.
 */
using System;
using System.Collections.Generic;
using Scripts.Manager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the build rests on: master tables, the tutorial's allow lists, page and popup stacks, saving.</summary>
public class RuleTests
{
    [Fact]
    public void MasterTableSkipsRowsWithoutCommasOrWithTheWrongColumnCount()
    {
        var table = new MasterTableBase<MasterMonster>();
        // The header names six columns. The row "broken" has no comma and row 2 has only four
        // fields, so only rows 1 and 3 are expected to survive, keyed by their first field.
        table.Load(new TextAsset("ID,Name,Desc,Exp,Icon,TwitterText\r\n1,スライム,d,5,001Slime,t\r\nbroken\r\n2,コウモリ,d,8\r\n3,ゴースト,d,12,003Ghost,t\r\n"));
        Assert.Equal(new[] { "1", "3" }, table.AllDic.Keys);
        // AllList keeps the surviving rows in file order, so index 1 is row 3 and its Exp field
        // parses to 12.
        Assert.Equal(12, table.AllList[1].Exp);
        Assert.Equal("003Ghost", table.AllDic["3"].Icon);
    }

    [Fact]
    public void AllowListsLetThroughAllButtonsListedOnesOrNamedOnes()
    {
        using (new World())
        {
            var am = RefManager.actionManager;
            var a = new GameObject("A").AddComponent<Button>();
            var b = new GameObject("B").AddComponent<Button>();
            int clicksA = 0, clicksB = 0, extra = 0;
            am.ButtonClick(() => clicksA++, a);
            am.ButtonClick(() => clicksB++, b);

            // With the allow list cleared, every button passes, so each click raises its own
            // counter to 1.
            am.ClearAllowBtn();
            a.onClick.Invoke();
            b.onClick.Invoke();
            Assert.Equal((1, 1), (clicksA, clicksB));

            // Only b is allowed now, so a's click is swallowed. b runs both its own handler and
            // the callback attached to its allow entry.
            am.SetAllowBtn(new KeyValuePair<Button, ActionManager.BtnCallBack>(b, () => extra++));
            a.onClick.Invoke();
            b.onClick.Invoke();
            Assert.Equal((1, 2, 1), (clicksA, clicksB, extra));

            // An entry keyed by a string admits the button whose GameObject has that name, so a
            // passes and b is blocked.
            am.SetAllowBtn(new KeyValuePair<string, ActionManager.BtnCallBack>("A", null));
            a.onClick.Invoke();
            b.onClick.Invoke();
            Assert.Equal((2, 2), (clicksA, clicksB));

            // AddAllowBtn extends the list instead of replacing it. With a listed both by name and
            // by reference, one Invoke is expected to take clicksA from 2 to 4.
            am.AddAllowBtn(new KeyValuePair<Button, ActionManager.BtnCallBack>(a, null));
            a.onClick.Invoke();
            Assert.Equal(4, clicksA);

            // The allow entry's callback clears the list during the click, yet b's own handler
            // must still run exactly once, bringing clicksB to 3.
            am.SetAllowBtn(new KeyValuePair<Button, ActionManager.BtnCallBack>(b, () => am.ClearAllowBtn()));
            b.onClick.Invoke();
            Assert.Equal(3, clicksB);
        }
    }

    [Fact]
    public void PagesSwitchPopAndComeBackFromTheCache()
    {
        using (new World())
        {
            var pm = RefManager.pageManager;
            var home = pm.SwitchToPage("HomePage", PageManager.PageType.MainPage);
            // Switching to the page already shown returns the same instance instead of building
            // another.
            Assert.Same(home, pm.SwitchToPage("HomePage", PageManager.PageType.MainPage));
            var shop = pm.SwitchToPage("ShopPage", PageManager.PageType.MainPage);
            Assert.False(home.activeSelf);
            // Unlike SwitchToPage, which hid home, PushPage leaves the page beneath active.
            var library = pm.PushPage("LibraryPage", PageManager.PageType.MainPage);
            Assert.True(shop.activeSelf);
            // PopPage deactivates the popped page and returns the one now on top.
            Assert.Same(shop, pm.PopPage());
            Assert.False(library.activeSelf);
            // Switching back to HomePage is expected to reuse the cached object, reactivating it
            // and hiding shop.
            Assert.Same(home, pm.SwitchToPage("HomePage", PageManager.PageType.MainPage));
            Assert.True(home.activeSelf);
            Assert.False(shop.activeSelf);
        }
    }

    [Fact]
    public void PopupsStackAndShowTheOneBeneathOnlyWhenAsked()
    {
        using (new World())
        {
            var pm = RefManager.pageManager;
            // The string overload builds default content, and contentObj is what a later pop hands
            // back.
            var first = pm.PushPopupPage("title", "message").contentObj;
            var second = RefManager.resourceManager.LoadPrefab("PopupContents/LibPopupContent");
            pm.PushPopupPage(second);
            // Pushing a second popup hides the first; a pop with no argument reveals it again.
            Assert.False(first.activeSelf);
            Assert.Same(first, pm.PopPopupPage().contentObj);
            Assert.True(first.activeSelf);

            pm.PushPopupPage(RefManager.resourceManager.LoadPrefab("PopupContents/LibPopupContent"));
            // With false, the returned popup carries no content and its object stays inactive. A
            // further pop with true also yields no content.
            var popup = pm.PopPopupPage(false);
            Assert.Null(popup.contentObj);
            Assert.False(popup.gameObject.activeSelf);
            Assert.Null(pm.PopPopupPage(true).contentObj);

            pm.PushPopupPage("A", "a");
            pm.PushPopupPage("B", "b", () => { }, () => { });
            // Popping over B should reveal A's default content, whose message text is the one
            // pushed with it.
            Assert.Equal("a", pm.PopPopupPage().contentObj.GetComponent<Scripts.Home.PopContent.PopupDefaultContentA>().message.text);
        }
    }

    [Fact]
    public void SaveThenLoadKeepsThePlayerButASaveInsideTheTutorialStartsOver()
    {
        using (new World())
        {
            var p = World.Player;
            p.tutorialStep = TSType.over;
            // The player starts at 100 points, so adding 1234 should load back as 1334.
            p.AddPoint(1234);
            p.CatchItem("2", 3);
            p.unlockEvent.Add("1");
            p.seMute = true;
            p.appeBoss.Add(new KeyValuePair<string, PlayerDataLogic.BossAppear>("1", new PlayerDataLogic.BossAppear(DateTime.Now, true, 1)));
            Assert.True(p.Save());

            var loaded = PlayerDataLogic.Load();
            Assert.Equal(1334, loaded.point);
            Assert.Equal(3, loaded.handleItem["2"]);
            Assert.Equal(new[] { "1" }, loaded.unlockEvent);
            Assert.True(loaded.seMute);
            Assert.True(loaded.appeBoss[0].Value.isWin);
            Assert.Equal(TSType.over, loaded.tutorialStep);

            // Saving at step7, mid-tutorial, is expected to load as a fresh player: step0, 100
            // points and no items.
            p.tutorialStep = TSType.step7;
            p.Save();
            loaded = PlayerDataLogic.Load();
            Assert.Equal(TSType.step0, loaded.tutorialStep);
            Assert.Equal(100, loaded.point);
            Assert.Empty(loaded.handleItem);
        }
    }
}
