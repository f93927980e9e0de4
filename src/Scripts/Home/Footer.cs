/*
 * Bottom navigation bar that switches the main page among home, shop, library and event pages and
 * tracks which one is current. Each tab handler records the page status, switches the page, shows
 * or hides the battle view, picks the BGM and plays the button sound, then shows the popup banner
 * once the tutorial is over. The status also suppresses the warning badge of the page being
 * viewed. Awake registers the bar in RefManager.footer and keeps the loading object alive across
 * scene loads until HideLoadingPage destroys it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Scripts.Manager;

namespace Scripts.Home
{
    public class Footer : MonoBehaviour
    {
        public ButtonSub homePageBtn;
        public Button shopPageBtn;
        public Button guidePageBtn;
        public Button adPageBtn;
        public Image homeWarningImg;
        public Image shopWarningImg;
        public GameObject LoadingObj;

        /// <summary>
        /// Current tab; the default value homeT applies until a handler runs.
        /// </summary>
        enum pageStatus
        {
            homeT,
            eventT,
            shopT,
            libT
        }
        pageStatus currentPageStatus;

        void Awake()
        {
            // Wrapped in an anonymous delegate so the call uses the default showBanner of true.
            RefManager.actionManager.ButtonClick(delegate { homePageBtnOnClick(); }, this.homePageBtn);
            RefManager.actionManager.ButtonClick(shopPageBtnOnClick, this.shopPageBtn);
            RefManager.actionManager.ButtonClick(guidePageBtnOnClick, this.guidePageBtn);
            RefManager.actionManager.ButtonClick(adPageBtnOnClick, this.adPageBtn);

            RefManager.footer = this;

            DontDestroyOnLoad(LoadingObj);
        }

        void Start()
        {

        }

        public bool isOnHomePage { get { return currentPageStatus == pageStatus.homeT; } }
        public bool isOnShopPage { get { return currentPageStatus == pageStatus.shopT; } }

        /// <summary>
        /// Pass false to return home without the popup banner.
        /// </summary>
        public void homePageBtnOnClick(bool showBanner = true)
        {
            ShowHome();
            if (showBanner)
            {
                ButtonPopupBanner();
            }
        }

        void ShowHome()
        {
            currentPageStatus = pageStatus.homeT;
            // The status is set first, so InitHomeWarning sees the home page and hides its badge.
            InitHomeWarning();
            RefManager.pageManager.SwitchToPage("HomePage", PageManager.PageType.MainPage);
            RefManager.battleManager.Show();

            // Without hero data, neither the BGM nor the button sound is played.
            if (RefManager.player.heroData != null)
            {
                if (RefManager.battleManager.hasBoss != null)
                {
                    RefManager.audioManager.PlayBGMAudio(AudioManager.bossBGM);
                }
                else
                {
                    RefManager.audioManager.PlayBGMAudio(RefManager.player.heroData.BGM);
                }
                RefManager.audioManager.PlaySEAudio(AudioManager.buttonSE, false);
            }
        }

        public void shopPageBtnOnClick()
        {
            currentPageStatus = pageStatus.shopT;
            // Runs after the status change, so the shop badge is hidden here.
            InitShopWarning();
            RefManager.pageManager.SwitchToPage("ShopPage", PageManager.PageType.MainPage)
                .GetComponent<Shops.ShopPage>().RefreshPage();
            RefManager.battleManager.Hide();

            RefManager.audioManager.PlayBGMAudio(AudioManager.shopBGM);
            RefManager.audioManager.PlaySEAudio(AudioManager.buttonSE, false);

            ButtonPopupBanner();
        }

        public void guidePageBtnOnClick()
        {
            currentPageStatus = pageStatus.libT;
            RefManager.pageManager.SwitchToPage("LibraryPage", PageManager.PageType.MainPage);
            RefManager.battleManager.Hide();
            RefManager.audioManager.PlayBGMAudio(AudioManager.guideBGM);
            RefManager.audioManager.PlaySEAudio(AudioManager.buttonSE, false);

            ButtonPopupBanner();
        }

        public void adPageBtnOnClick()
        {
            // The event page uses the eventT status and plays the hero BGM.
            currentPageStatus = pageStatus.eventT;
            RefManager.pageManager.SwitchToPage("EventPage", PageManager.PageType.MainPage);
            RefManager.battleManager.Hide();
            RefManager.audioManager.PlayBGMAudio(RefManager.player.heroData.BGM);
            RefManager.audioManager.PlaySEAudio(AudioManager.buttonSE, false);

            ButtonPopupBanner();
        }

        void ButtonPopupBanner()
        {
            if (RefManager.tutorialManager.TutorialOver())
            {
                RefManager.battleManager.ShowPopupBanner();
            }
        }

        /// <summary>
        /// show only matters away from the shop; on the shop page the badge stays hidden whatever
        /// is passed.
        /// </summary>
        public void InitShopWarning(bool show = false)
        {
            if (isOnShopPage)
                shopWarningImg.gameObject.SetActive(false);
            else
                shopWarningImg.gameObject.SetActive(show);
        }

        public void InitHomeWarning(bool show = false)
        {
            if (isOnHomePage)
                homeWarningImg.gameObject.SetActive(false);
            else
                homeWarningImg.gameObject.SetActive(show);
        }

        public void HideLoadingPage()
        {
            // Does nothing once the loading object is gone.
            if (LoadingObj != null)
                Destroy(LoadingObj);
        }
    }
}
