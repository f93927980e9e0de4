/*
 * Library page with two parts: a text history of boss encounters and a grid that switches between
 * heroes, monsters with event bosses, and items. InitData builds the history and resets the grid
 * to heroes. ChangeScrollViewPage rebuilds the grid from the master tables, showing unlocked
 * entries normally with a click handler and locked ones darkened. Clicking an unlocked cell opens
 * a detail popup whose share action opens a second, share popup. Awake stores the instance in
 * RefManager so other code can call RefreshPage.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using System.Collections.Generic;
using Scripts.Manager;
using Scripts.Common.Prefabs;

namespace Scripts.Home.Librarys
{
    public class LibraryPage : MonoBehaviour
    {
        public Text libBossContentTxt;
        public Button scrollViewPageHeroeBtn;
        public Button scrollViewPageMonsterBtn;
        public Button scrollViewPageItemBtn;
        public ScrollViewCon scrollView;
        public Text libTitleTxt;

        /// <summary>
        /// Vallevel is the page opened by the monster button; it lists every monster followed by
        /// the boss of every event.
        /// </summary>
        public enum libScrollPage
        {
            Heroe = 0,
            Vallevel,
            Item,
        };

        void Awake() {
            RefManager.actionManager.ButtonClick(delegate () {
                ChangeScrollViewPage(libScrollPage.Heroe);
            }, scrollViewPageHeroeBtn);
            RefManager.actionManager.ButtonClick(delegate () {
                ChangeScrollViewPage(libScrollPage.Vallevel);
            }, scrollViewPageMonsterBtn);
            RefManager.actionManager.ButtonClick(delegate () {
                ChangeScrollViewPage(libScrollPage.Item);
            }, scrollViewPageItemBtn);
            // Stores this instance in RefManager so other code can reach it, for example to call
            // RefreshPage.
            RefManager.libPage = this;
        }

        // Use this for initialization
        void Start()
        {
            InitData();
        }

        public LibraryPage InitData() {
            libTitleTxt.text = RefManager.lanManager.Text(LanguageJP.Lib_Title_Txt);
            // Starts with a newline; if appeBoss is empty, that newline is the whole text.
            var bodyStr = "\n";
            // Walks appeBoss from the last entry to the first, so the list's final entry appears
            // at the top of the text.
            for(var i = RefManager.player.appeBoss.Count - 1 ; 0 <= i ; i--){
                var kv = RefManager.player.appeBoss[i];
                var bossID = kv.Key;
                var appeBoss = kv.Value;
                var time = appeBoss.appeTime;
                // Format arguments, in order: month, day, time in the current culture's long time
                // pattern, death count, and the name of the hero in currentHero. The last argument
                // is the boss name on a win, or the localized failure reason on a loss.
                bodyStr += string.Format(RefManager.lanManager.Text(appeBoss.isWin ? LanguageJP.Lib_Boss_Time_Win_Txt : LanguageJP.Lib_Boss_Time_Lose_Txt),
                    time.Month, time.Day, time.ToString("T"),
                    appeBoss.deadCount.ToString(), MasterTableBase<MasterHeroe>.instatnce.AllDic[appeBoss.currentHero.ToString()].Name,
                    appeBoss.isWin ? MasterTableBase<MasterBoss>.instatnce.AllDic[bossID].Name : RefManager.lanManager.Text(LanguageJP.Boss_Fail_Reason[appeBoss.reason]));
            }
            libBossContentTxt.text = bodyStr;
            // Width is fixed at 1200 and height follows the text's preferred height, so the whole
            // history gets room.
            libBossContentTxt.GetComponent<RectTransform>().sizeDelta = new Vector2(1200f, libBossContentTxt.preferredHeight);

            // Every rebuild returns the grid to the hero page.
            ChangeScrollViewPage(libScrollPage.Heroe);
            return this;
        }

        public void RefreshPage() {
            // Rebuilding is skipped while the page is inactive or disabled.
            if (this.isActiveAndEnabled == true) {
                InitData();
            }
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void ChangeScrollViewPage(libScrollPage pageType = libScrollPage.Heroe)
        {
            // Each call builds a new list of newly loaded cells and hands it to the scroll view.
            var goList = new List<GameObject>();
            switch (pageType)
            {
                case libScrollPage.Item:
                    foreach (var masterItem in MasterTableBase<MasterItem>.instatnce.AllList)
                    {
                        var go = RefManager.resourceManager.LoadPrefab<LibScrollItem>("LibScrollItem");
                        // An item is unlocked if the player has it or its unlock cost is zero. On
                        // all three pages, unlocked cells get a white tint and the click handler,
                        // and locked cells a black tint and no handler.
                        if (RefManager.player.unlockItem.Contains(masterItem.ID) || masterItem.UnlockCost == 0) {
                            go.InitData(masterItem, RefManager.resourceManager.LoadLocalSprite(ResourceManager.GetItemIcon(masterItem.Icon, false)), Color.white, new Vector2(200f, 200f), ScrollViewItemClick);
                        } else {
                            go.InitData(masterItem, RefManager.resourceManager.LoadLocalSprite(ResourceManager.GetItemIcon(masterItem.Icon, false)), Color.black, new Vector2(200f, 200f), null);
                        }
                        goList.Add(go.gameObject);
                    }
                    break;

                case libScrollPage.Heroe:
                    foreach (var masterHeroe in MasterTableBase<MasterHeroe>.instatnce.AllList)
                    {
                        var go = RefManager.resourceManager.LoadPrefab<LibScrollItem>("LibHeroScrollItem");
                        // Heroes unlock by numeric ID compared with maxHisID. For example, with
                        // maxHisID 5, hero "5" is shown and hero "6" is darkened. int.Parse throws
                        // if an ID is not an integer.
                        if(
                            RefManager.player.maxHisID >= int.Parse(masterHeroe.ID)
                        ){
                            go.InitData(masterHeroe, RefManager.resourceManager.LoadLocalSprite(ResourceManager.GetHeroIcon(masterHeroe.ID)), Color.white, new Vector2(400f, 400f), ScrollViewItemClick);
                        } else if(masterHeroe.ID == "8"){
                            go.InitData(masterHeroe, RefManager.resourceManager.LoadLocalSprite("Home/secret"), Color.white, new Vector2(58f, 85f), null);
                        } else {
                            go.InitData(masterHeroe, RefManager.resourceManager.LoadLocalSprite(ResourceManager.GetHeroIcon(masterHeroe.ID)), Color.black, new Vector2(400f, 400f), null);
                        }
                        goList.Add(go.gameObject);
                    }

                    break;
                case libScrollPage.Vallevel:
                    // モンスター
                    var playerUnlockMonster = RefManager.player.unlockVallevel;
                    foreach (var masterMonster in MasterTableBase<MasterMonster>.instatnce.AllList)
                    {
                        var go = RefManager.resourceManager.LoadPrefab<LibScrollItem>("LibScrollItem");
                        // A monster is unlocked when its ID is in unlockVallevel.
                        if (playerUnlockMonster.Contains(masterMonster.ID))
                        {
                            go.InitData(masterMonster, RefManager.resourceManager.LoadLocalSprite(ResourceManager.GetMonsterIcon(masterMonster.Icon, false)), Color.white, new Vector2(200f, 200f), ScrollViewItemClick);
                        }
                        else
                        {
                            go.InitData(masterMonster, RefManager.resourceManager.LoadLocalSprite(ResourceManager.GetMonsterIcon(masterMonster.Icon, false)), Color.black, new Vector2(200f, 200f), null);
                        }
                        goList.Add(go.gameObject);
                    }
                    foreach (var masterEvent in MasterTableBase<MasterEvent>.instatnce.AllList)
                    {
                        // Each event adds its boss, looked up by BossID; the boss is unlocked when
                        // the event's ID, not the boss's, is in unlockEvent.
                        var mMaster = MasterTableBase<MasterBoss>.instatnce.AllDic[masterEvent.BossID];
                        var go = RefManager.resourceManager.LoadPrefab<LibScrollItem>("LibScrollItem");
                        if (RefManager.player.unlockEvent.Contains(masterEvent.ID))
                        {
                            go.InitData(mMaster, RefManager.resourceManager.LoadLocalSprite(ResourceManager.GetBossIcon(mMaster.Icon)), Color.white, new Vector2(200f, 200f), ScrollViewItemClick);
                        }
                        else
                        {
                            go.InitData(mMaster, RefManager.resourceManager.LoadLocalSprite(ResourceManager.GetBossIcon(mMaster.Icon)), Color.black, new Vector2(200f, 200f), null);
                        }
                        goList.Add(go.gameObject);
                    }

                    break;
            }

            // All three pages use the same 250x245 cell layout and the argument 4; only the icon
            // sizes set per cell differ.
            scrollView.InitData(new Vector2(250f, 245f), Vector2.zero, Vector2.up, 4, goList);
            scrollView.HideBar(false);
        }

        /// <summary>
        /// Receives the master record a cell was initialized with and chooses name, description,
        /// icon and share text by its runtime type. Anything other than a monster, hero or boss is
        /// cast to MasterItem, which throws InvalidCastException for any other type.
        /// </summary>
        private void ScrollViewItemClick(object obj) {
            var go = RefManager.resourceManager.LoadPrefab<LibPopupContent>("PopupContents/LibPopupContent");
            if (obj is MasterMonster){
                MasterMonster masterMonster = (MasterMonster)obj;
                go.InitData(masterMonster.Name, masterMonster.Desc, RefManager.resourceManager.LoadLocalSprite(ResourceManager.GetMonsterIcon(masterMonster.Icon, false)), new Vector2(250, 250), delegate () {
                    // The share action loads a separate share popup, fills it with the icon path
                    // built with true and the record's TwitterText, and pushes it over the detail
                    // popup.
                    var goPopupTwitter = RefManager.resourceManager.LoadPrefab<TwitterPopupContent>("PopupContents/TwitterPopupContent");
                    goPopupTwitter.InitData(ResourceManager.GetMonsterIcon(masterMonster.Icon, true), string.Format(RefManager.lanManager.Text(LanguageJP.Popup_Twitter_Lib_DefStr_Txt), masterMonster.TwitterText), null, null);
                    RefManager.pageManager.PushPopupPage(goPopupTwitter.gameObject);
                }, null);
            } else if (obj is MasterHeroe) {
                MasterHeroe masterHeroe = (MasterHeroe)obj;
                // Heroes get a 600x600 image in the detail popup; monsters, bosses and items get
                // 250x250.
                go.InitData(masterHeroe.Name, masterHeroe.Desc, RefManager.resourceManager.LoadLocalSprite(ResourceManager.GetHeroIcon(masterHeroe.ID)), new Vector2(600f, 600f), delegate () {
                    var goPopupTwitter = RefManager.resourceManager.LoadPrefab<TwitterPopupContent>("PopupContents/TwitterPopupContent");
                    goPopupTwitter.InitData(ResourceManager.GetHeroIcon(masterHeroe.ID), string.Format(RefManager.lanManager.Text(LanguageJP.Popup_Twitter_Lib_DefStr_Txt), masterHeroe.TwitterText), null, null);
                    RefManager.pageManager.PushPopupPage(goPopupTwitter.gameObject);
                }, null);
            } else if (obj is MasterBoss) {
                MasterBoss masterBoss = (MasterBoss)obj;
                go.InitData(masterBoss.Name, masterBoss.Desc, RefManager.resourceManager.LoadLocalSprite(ResourceManager.GetBossIcon(masterBoss.Icon)), new Vector2(250, 250), delegate () {
                    var goPopupTwitter = RefManager.resourceManager.LoadPrefab<TwitterPopupContent>("PopupContents/TwitterPopupContent");
                    goPopupTwitter.InitData(ResourceManager.GetBossIcon(masterBoss.Icon), string.Format(RefManager.lanManager.Text(LanguageJP.Popup_Twitter_Lib_DefStr_Txt), masterBoss.TwitterText), null, null);
                    RefManager.pageManager.PushPopupPage(goPopupTwitter.gameObject);
                }, null);
            } else {
                MasterItem masterItem = (MasterItem)obj;
                go.InitData(masterItem.Name, masterItem.Desc, RefManager.resourceManager.LoadLocalSprite(ResourceManager.GetItemIcon(masterItem.Icon, false)), new Vector2(250, 250), delegate () {

                    var goPopupTwitter = RefManager.resourceManager.LoadPrefab<TwitterPopupContent>("PopupContents/TwitterPopupContent");
                    goPopupTwitter.InitData(ResourceManager.GetItemIcon(masterItem.Icon, true), string.Format(RefManager.lanManager.Text(LanguageJP.Popup_Twitter_Lib_DefStr_Txt), masterItem.TwitterText), null, null);
                    RefManager.pageManager.PushPopupPage(goPopupTwitter.gameObject);
                }, null);
            }

            // Pushed only after InitData, so the popup opens already filled.
            RefManager.pageManager.PushPopupPage(go.gameObject);
        }
    }
}
