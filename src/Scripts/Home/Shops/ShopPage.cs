/*
 * Builds the shop's scrolling list in one of two tabs, events or items, and opens buy or unlock
 * popups when a card is tapped. InitData records the tab and calls ChangeScrollViewPage. That
 * method makes one ShopScrollItem per row of the matching master table, picks each card's tint,
 * label and click handler from the player's unlock and ownership data, and hands the cards to the
 * scroll view. ItemClickCallback receives the tapped card's itemData and chooses a popup by its
 * type and cost. After a successful buy or unlock it calls InitData again, so the list shows the
 * new state. currentType is the only state kept between calls, and RefreshPage reads it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Scripts.Common.Prefabs;
using Scripts.Manager;
using System;

namespace Scripts.Home.Shops
{
    /// <summary>
    /// ショップページ.
    /// </summary>
    public class ShopPage : MonoBehaviour
    {
        public Button shopEventBtn;
        public Button shopItemBtn;
        public ScrollViewCon scrollView;
        /// <summary>
        /// Selects which master table the list is built from; Item is the default at every entry
        /// point.
        /// </summary>
        public enum shopScrollPage
        {
            Item,
            Event
        }
        /// <summary>
        /// Last tab passed to InitData; before any call it holds Item, the enum's first value, so
        /// RefreshPage then shows items.
        /// </summary>
        private shopScrollPage currentType;

        private void Awake()
        {
            // Handlers are attached through ActionManager.ButtonClick rather than onClick
            // directly, so the tabs obey its allow lists at click time.
            RefManager.actionManager.ButtonClick(() =>
            {
                InitData(shopScrollPage.Event);
            }, shopEventBtn);
            RefManager.actionManager.ButtonClick(() =>
            {
                InitData(shopScrollPage.Item);
            }, shopItemBtn);
            shopEventBtn.GetComponentInChildren<Text>().text = RefManager.lanManager.Text(LanguageJP.Shop_Page_Event_Txt);
            shopItemBtn.GetComponentInChildren<Text>().text = RefManager.lanManager.Text(LanguageJP.Shop_Page_Item_Txt);
        }

        void Start()
        {

        }

        /// <summary>
        /// Every tab switch and every rebuild after a purchase passes through here, so
        /// TutorialPlusOver runs each time too. Returning this lets a caller chain on the page.
        /// </summary>
        public ShopPage InitData(shopScrollPage pageType = shopScrollPage.Item)
        {
            currentType = pageType;
            ChangeScrollViewPage(pageType);
            RefManager.tutorialManager.TutorialPlusOver();
            return this;
        }

        /// <summary>刷新页面.</summary>
        public void RefreshPage()
        {
            // Rebuilds whichever tab was shown last, for use after player data changes.
            InitData(currentType);
        }

        /// <summary>変更ScrollViewのページ.</summary>
        /// <param name="pageType">Page type.</param>
        public void ChangeScrollViewPage(shopScrollPage pageType = shopScrollPage.Item)
        {
            // Collects the card objects in table order; they become the scroll view's content.
            List<GameObject> l = new List<GameObject>();
            switch (pageType)
            {
                case shopScrollPage.Event:
                    foreach (MasterEvent me in MasterTableBase<MasterEvent>.instatnce.AllList)
                    {
                        ShopScrollItem ssi = RefManager.resourceManager.LoadPrefab<ShopScrollItem>("ShopScrollItem");
                        // Unlocked events get a white icon and no callback, which makes their card
                        // non-interactive; locked events are tinted black and open the unlock
                        // popup.
                        if (RefManager.player.unlockEvent.Contains(me.ID))
                        {
                            //解锁
                            ssi.InitData(
                                ResourceManager.GetBossIcon(MasterTableBase<MasterBoss>.instatnce.AllDic[me.BossID].Icon),
                                Color.white,
                                me.Name,
                                false
                            );
                        }
                        else
                        {
                            //未解锁
                            ssi.InitData(
                                ResourceManager.GetBossIcon(MasterTableBase<MasterBoss>.instatnce.AllDic[me.BossID].Icon),
                                Color.black,
                                me.Name,
                                false,
                            ItemClickCallback
                            );
                        }
                        //教程用标记
                        if (me.ID == "1")
                        {
                            // The suffix changes the GameObject name, which is also the name of
                            // the card's Button that ActionManager's name-based allow list checks.
                            ssi.gameObject.name += "_Tutorial";//教程用
                        }
                        // Set after InitData; SelfOnClick passes this object back to
                        // ItemClickCallback, which tells events from items by its type.
                        ssi.itemData = me;
                        l.Add(ssi.gameObject);
                    }
                    break;
                case shopScrollPage.Item:
                    foreach (MasterItem mi in MasterTableBase<MasterItem>.instatnce.AllList)
                    {
                        ShopScrollItem ssi = RefManager.resourceManager.LoadPrefab<ShopScrollItem>("ShopScrollItem");
                        string itemName = mi.Name;
                        // An item counts as unlocked if the player unlocked it or if it has no
                        // unlock cost.
                        if (RefManager.player.unlockItem.Contains(mi.ID) || mi.UnlockCost == 0)
                        {
                            //解锁
                            //解锁之后加入个数信息
                            if (RefManager.player.GetHisMaxMaster().AccessItemCounts().ContainsKey(mi.ID))
                            {
                                //证明通过章节可以获得这个物品
                                int chaterHasCount = RefManager.player.GetHisMaxMaster().AccessItemCounts()[mi.ID];
                                //获得当前拥有这个物品的个数
                                int handleHasCount = 0;
                                if (RefManager.player.handleItem.ContainsKey(mi.ID))
                                {
                                    handleHasCount = RefManager.player.handleItem[mi.ID];
                                }
                                if (chaterHasCount > handleHasCount)
                                {
                                    //可以再获得好几个
                                    itemName += string.Format(RefManager.lanManager.Text(LanguageJP.Shop_Item_Last_Txt), (chaterHasCount - handleHasCount).ToString());
                                }
                                else if (handleHasCount > 0)
                                {
                                    //只有在不为0的情况下显示
                                    itemName += "  (" + handleHasCount + ")";
                                }
                            }
                            else if (RefManager.player.handleItem.ContainsKey(mi.ID))
                            {
                                //通过其他卡牌徽章获得的
                                itemName += "  (" + RefManager.player.handleItem[mi.ID] + ")";//显示总获得个数
                            }
                            ssi.InitData(
                                ResourceManager.GetItemIcon(mi.Icon),
                                Color.white,
                                itemName,
                                false,
                            ItemClickCallback
                            );
                            // Replaces the whole generated name; an item with ID "2" would still
                            // have the tutorial suffix appended after it.
                            if (mi.UnlockCost == 0)
                            {
                                ssi.gameObject.name = "elix";//掉落率道具
                            }
                        }
                        else if (!RefManager.player.CanUnlockItem(mi.ID))
                        {
                            //未解锁并且不能解锁
                            ssi.InitData(
                                ResourceManager.GetItemIcon(mi.Icon),
                                Color.black,
                                "？？？",
                                false,
                            ItemClickCallback
                            );
                        }
                        else
                        {
                            //未解锁但是可以解锁
                            ssi.InitData(
                                ResourceManager.GetItemIcon(mi.Icon),
                                Color.black,
                                itemName,
                                true,
                            ItemClickCallback
                            );
                        }
                        //教程用标记
                        if (mi.ID == "2")
                        {
                            ssi.gameObject.name += "_Tutorial";//教程用
                        }
                        ssi.itemData = mi;
                        l.Add(ssi.gameObject);
                    }
                    break;
            }
            // The layout values are fixed, so both tabs use the same card layout.
            scrollView.InitData(new Vector2(974, 200), new Vector2(40, 40), new Vector2(0, 1), 1, l);
            scrollView.HideBar(false);
        }

        /// <summary>スクロール項目が押される.</summary>
        /// <param name="item">Item.</param>
        private void ItemClickCallback(object item)
        {
            // Cost-free items open a buy popup priced at Cost. Other items open an unlock popup
            // priced at UnlockCost only while they are still locked and unlockable, so a tap on an
            // already unlocked paid item shows nothing.
            if (item is MasterItem)
            {
                MasterItem mItem = (MasterItem)item;
                if (mItem.UnlockCost == 0)
                {
                    ShopPopupContent spcObj = RefManager.resourceManager.LoadPrefab<ShopPopupContent>("PopupContents/ShopPopupContent");
                    spcObj.InitData(
                        RefManager.resourceManager.LoadLocalSprite(ResourceManager.GetItemIcon(mItem.Icon)),
                        Color.white,
                        mItem.Name,
                        mItem.Cost.ToString(),
                        string.Format(RefManager.lanManager.Text(LanguageJP.Shop_Popup_Buy_Desc_Txt), string.Empty),
                    () =>
                    {
                        // Buys one unit; a false result shows the Popup_Point_NG message and
                        // leaves the list as it was, while success rebuilds the item tab so the
                        // counts in the labels update.
                        if (!RefManager.player.BuyItem(mItem.ID, 1))
                        {
                            RefManager.pageManager.PushPopupPage(RefManager.lanManager.Text(LanguageJP.Popup_Point_NG_Title_Txt), RefManager.lanManager.Text(LanguageJP.Popup_Point_NG_Ms_Txt));
                        }
                        else
                        {
                            InitData(shopScrollPage.Item);
                        }
                    }
                    );
                    RefManager.pageManager.PushPopupPage(spcObj.gameObject);
                }
                else
                {
                    if (!RefManager.player.unlockItem.Contains(mItem.ID) && mItem.UnlockCost > 0 && RefManager.player.CanUnlockItem(mItem.ID))
                    {
                        ShopPopupContent spcObj = RefManager.resourceManager.LoadPrefab<ShopPopupContent>("PopupContents/ShopPopupContent");
                        spcObj.InitData(
                            RefManager.resourceManager.LoadLocalSprite(ResourceManager.GetItemIcon(mItem.Icon)),
                            Color.black,
                            mItem.Name,
                            mItem.UnlockCost.ToString(),
                            string.Format(RefManager.lanManager.Text(LanguageJP.Shop_Popup_Unlock_Desc_Txt), mItem.Desc),
                        () =>
                        {
                            if (!RefManager.player.UnlockItem(mItem.ID))
                            {
                                RefManager.pageManager.PushPopupPage(RefManager.lanManager.Text(LanguageJP.Popup_Point_NG_Title_Txt), RefManager.lanManager.Text(LanguageJP.Popup_Point_NG_Ms_Txt));
                            }
                            else
                            {
                                // On success, InitFGBossLogic and InitItemPro run before the list
                                // is rebuilt and the preview is shown.
                                RefManager.battleManager.InitFGBossLogic();
                                RefManager.battleManager.InitItemPro();

                                InitData(shopScrollPage.Item);
                                RefManager.battleManager.ShowPreview(RefManager.lanManager.Text(LanguageJP.Popup_Preview_Desc_Txt));
                            }
                        }
                        );
                        RefManager.pageManager.PushPopupPage(spcObj.gameObject);
                    }
                }
            }
            else if (item is MasterEvent)
            {
                // Only locked events reach this branch, because unlocked event cards are built
                // without this callback. The popup charges CostPoint and, on success, rebuilds the
                // event tab.
                MasterEvent mEvent = (MasterEvent)item;
                //unlock event
                ShopPopupContent spcObj = RefManager.resourceManager.LoadPrefab<ShopPopupContent>("PopupContents/ShopPopupContent");
                spcObj.InitData(
                    RefManager.resourceManager.LoadLocalSprite(ResourceManager.GetBossIcon(MasterTableBase<MasterBoss>.instatnce.AllDic[mEvent.BossID].Icon)),
                    Color.black,
                    mEvent.Name,
                    mEvent.CostPoint.ToString(),
                    string.Format(RefManager.lanManager.Text(LanguageJP.Shop_Popup_Unlock_Desc_Txt), mEvent.GetDesc),
                    () =>
                    {
                        if (!RefManager.player.UnlockEvent(mEvent.ID))
                        {
                            RefManager.pageManager.PushPopupPage(RefManager.lanManager.Text(LanguageJP.Popup_Point_NG_Title_Txt), RefManager.lanManager.Text(LanguageJP.Popup_Point_NG_Ms_Txt));
                        }
                        else
                        {
                            InitData(shopScrollPage.Event);
                        }
                    }
                );
                RefManager.pageManager.PushPopupPage(spcObj.gameObject);
            }
        }
    }
}
