/*
 * Builds the event list page: one scroll row per unlocked event, a scrolling warning ticker, and
 * an empty-state panel with a button into the shop. Clicking a row opens a popup. Confirming it
 * rolls the outcome in TriggerEvent, applies rewards or death to the player, shows a result popup
 * and rebuilds the page. The ticker uses two copies of the text that slide left every frame, and
 * whichever copy has scrolled its full width is moved behind the other.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Scripts.Manager;
using Scripts.Common.Prefabs;

namespace Scripts.Home.Event
{
    public class EventPage : MonoBehaviour
    {
        public Text WarningTxt;
        public Text WarningBackTxt;
        public ScrollViewCon scrollView;
        public Image eventEmptyImg;
        public Button eventEmptyBtn;
        public Text eventEmptyTxt;

        /// <summary>
        /// Starting x of WarningTxt; Update measures how far each copy has scrolled from here.
        /// </summary>
        float orgPosX;
        RectTransform warningRect;
        RectTransform warningBackRect;

        void Awake()
        {
            warningRect = WarningTxt.GetComponent<RectTransform>();
            warningBackRect = WarningBackTxt.GetComponent<RectTransform>();
            orgPosX = warningRect.anchoredPosition.x;
            RefManager.actionManager.ButtonClick(EmptyBtnOnClick, eventEmptyBtn);
        }

        void Start()
        {
            RefreshPage();
            // Places the second copy one text width plus a 30 unit gap after the first. This runs
            // after RefreshPage, so preferredWidth reflects the current warning text.
            warningBackRect.anchoredPosition = new Vector2(warningRect.anchoredPosition.x + WarningTxt.preferredWidth + 30, warningRect.anchoredPosition.y);
        }

        void Update()
        {
            // Once a copy has moved a full text width left of the start, it jumps behind the
            // other. With width 500 and orgPosX 0, the back copy starts at 530. After 250 frames
            // the front copy is at -500 and the back at 30, so the front moves to 560.
            if (orgPosX - warningRect.anchoredPosition.x >= WarningTxt.preferredWidth)
            {
                warningRect.anchoredPosition = new Vector2(warningBackRect.anchoredPosition.x + WarningTxt.preferredWidth + 30, warningRect.anchoredPosition.y);
            }
            else if (orgPosX - warningBackRect.anchoredPosition.x >= WarningTxt.preferredWidth)
            {
                warningBackRect.anchoredPosition = new Vector2(warningRect.anchoredPosition.x + WarningTxt.preferredWidth + 30, warningRect.anchoredPosition.y);
            }
            // Moves 2 units per frame, so the scroll speed follows the frame rate.
            WarningTxt.transform.localPosition += Vector3.left * 2;
            WarningBackTxt.transform.localPosition += Vector3.left * 2;
        }

        /// <summary>
        /// Rebuilds the list first, then picks the ticker text and the empty panel according to
        /// whether any event is unlocked. Returns this so callers can chain.
        /// </summary>
        public EventPage RefreshPage()
        {
            ChangeScrollViewPage();
            if (RefManager.player.unlockEvent.Count == 0)
            {
                WarningTxt.text = RefManager.lanManager.Text(LanguageJP.Event_Warning_NoEvent_Txt);
                WarningBackTxt.text = RefManager.lanManager.Text(LanguageJP.Event_Warning_NoEvent_Txt);
                eventEmptyImg.gameObject.SetActive(true);
                eventEmptyTxt.text = RefManager.lanManager.Text(LanguageJP.Event_Empty_Title_Txt);
                eventEmptyBtn.GetComponentInChildren<Text>().text = RefManager.lanManager.Text(LanguageJP.Event_Empty_Btn_Txt);
            }
            else
            {
                WarningTxt.text = RefManager.lanManager.Text(LanguageJP.Event_Warning_Txt);
                WarningBackTxt.text = RefManager.lanManager.Text(LanguageJP.Event_Warning_Txt);
                eventEmptyImg.gameObject.SetActive(false);

            }
            return this;
        }

        public void ChangeScrollViewPage()
        {
            List<GameObject> temp = new List<GameObject>();

            // Each unlocked ID must exist in the MasterEvent table, and its BossID must exist in
            // MasterBoss, because the dictionary indexers throw on a missing key.
            foreach (var itemID in RefManager.player.unlockEvent)
            {
                MasterEvent data = MasterTableBase<MasterEvent>.instatnce.AllDic[itemID];
                EventScrollItem itemObj = RefManager.resourceManager.LoadPrefab<EventScrollItem>("EventScrollItem");
                // Pro is shown divided by 10, so 350 becomes "35".
                itemObj.InitData
                (
                    ResourceManager.GetBossIcon(MasterTableBase<MasterBoss>.instatnce.AllDic[data.BossID].Icon),
                    Color.white,
                    data.Name,
                    (data.Pro / 10f).ToString(),
                    ItemClickCallback
                );
                // Set after InitData, which does not take the data; a click on the row passes this
                // MasterEvent to ItemClickCallback.
                itemObj.itemData = data;
                temp.Add(itemObj.gameObject);
            }

            scrollView.InitData(new Vector2(889, 300), new Vector2(40, 40), new Vector2(0, 1),1, temp);
            scrollView.HideBar(false);
        }

        private void ItemClickCallback(object item)
        {
            if (item is MasterEvent)
            {
                MasterEvent eventdata = (MasterEvent)item;
                var pop = RefManager.resourceManager.LoadPrefab<EventPopupContent>("PopupContents/EventPopupContent");

                // The CanFireEvent result goes to the popup as is. The confirm action runs
                // TriggerEvent first and then records the firing with FireEvent.
                int canFire = RefManager.player.CanFireEvent(eventdata.ID, eventdata.ProcessTime);
                pop.InitData(eventdata,ResourceManager.GetBossIcon(MasterTableBase<MasterBoss>.instatnce.AllDic[eventdata.BossID].Icon)
                    , eventdata.Name, (eventdata.Pro / 10f).ToString(),eventdata.GetDesc,canFire,
                    ()=> {
                        //イベントを発生させる
                        TriggerEvent(eventdata);
                        RefManager.player.FireEvent(eventdata.ID);
                    },null);
                RefManager.pageManager.PushPopupPage(pop.gameObject);
            }
        }

        void TriggerEvent(MasterEvent eventData)
        {
            // Random.Range with ints returns 0 to 999, which is then scaled by the global
            // multiplier. With a multiplier of 1 and Pro 350, rolls 0 to 350 succeed, which is 351
            // of 1000.
            int randomPer = Random.Range(0, 1000) * BattleManager.globalEventRandom;

            var resultpop = RefManager.resourceManager.LoadPrefab<EventResultContent>("PopupContents/EventResultContent");
            RefManager.audioManager.BGMMute(true);
            // The record is built before the roll; isWin is set on its Value afterwards.
            var appEvent = new KeyValuePair<string, PlayerDataLogic.BossAppear>(eventData.ID, new PlayerDataLogic.BossAppear(System.DateTime.Now, true, 2));

            if (randomPer > eventData.Pro)
            {
                //死亡
                appEvent.Value.isWin = false;
                // Death returns the player object used from here on, so the hero icon and the
                // appeBoss list below belong to that returned player.
                RefManager.player = RefManager.player.Death();
                RefManager.audioManager.PlaySEAudio(AudioManager.diedSE, true);
                resultpop.InitData(ResourceManager.GetHeroIcon(RefManager.player.heroData.ID)
                    , RefManager.lanManager.Text(LanguageJP.Event_Result_Lose_Title_Txt), string.Format(RefManager.lanManager.Text(LanguageJP.Boss_Result_Lose_Desc_Txt),
                    RefManager.lanManager.Text(LanguageJP.Boss_Fail_Reason[Random.Range(0, LanguageJP.Boss_Fail_Reason.Count)])), false, appEvent, ()=> {
                        RefManager.audioManager.BGMMute(false);
                        RefManager.footer.homePageBtnOnClick();
                    });
                // Only a loss adds the record to appeBoss here.
                RefManager.player.appeBoss.Add(appEvent);
            }
            else
            {
                // A win grants the event's experience and points before the result popup is shown.
                RefManager.player.AddExp(eventData.GetExp);
                RefManager.player.AddPoint(eventData.GetPt);

                RefManager.audioManager.PlaySEAudio(AudioManager.eventSE, true);
                appEvent.Value.isWin = true;
                resultpop.InitData(ResourceManager.GetHeroIcon(RefManager.player.heroData.ID),
                    RefManager.lanManager.Text(LanguageJP.Event_Result_Win_Title_Txt),
                    RefManager.lanManager.Text(LanguageJP.Boss_Result_Win_Desc_Txt),
                     true, appEvent, ()=> {
                         RefManager.audioManager.BGMMute(false);
                         RefManager.footer.homePageBtnOnClick();
                     });
            }
            // Both result popups get a callback that unmutes BGM and returns to the home page.
            RefManager.pageManager.PushPopupPage(resultpop.gameObject);

            // Rebuilds the list and the ticker text after the outcome has been applied.
            RefreshPage();
        }

        void EmptyBtnOnClick()
        {
            RefManager.audioManager.PlaySEAudio(AudioManager.buttonSE, false);
            // Opens the shop on its Event tab, then sets the shop BGM and hides the battle view.
            Shops.ShopPage shopPage = RefManager.pageManager.SwitchToPage("ShopPage", PageManager.PageType.MainPage).GetComponent<Shops.ShopPage>();
            shopPage.InitData(Shops.ShopPage.shopScrollPage.Event);
            RefManager.audioManager.PlayBGMAudio(AudioManager.shopBGM);
            RefManager.battleManager.Hide();
        }
    }
}
