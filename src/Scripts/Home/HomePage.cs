/*
 * Drives the home screen's two buttons, which are bound through actionManager in Awake. The sound
 * button opens the settings popup. The share button first checks the Twitter token, then asks for
 * confirmation. On OK, it captures the screen after rendering and posts it with a localized
 * message, and a successful post grants a battle speed-up.
 */
using UnityEngine;
using System.Collections;
using Scripts.Manager;
using Scripts.Home.PopContent;
using UnityEngine.UI;

namespace Scripts.Home
{
    public class HomePage : MonoBehaviour
    {
        #region Public Field
        public Button twitterBtn;
        public Button soundBtn;

        #endregion

        #region Init Local

        #endregion

        #region Lifestyle

        void Awake()
        {
            RefManager.actionManager.ButtonClick(twitterBtnOnClick, twitterBtn);
            RefManager.actionManager.ButtonClick(soundBtnOnClick, soundBtn);
            InitPrefab();
        }

        public void InitPrefab()
        {

        }
        #endregion

        #region Init befor Start

        #endregion

        #region Private Func

        private void soundBtnOnClick()
        {
            // Initialises the loaded popup content before handing its GameObject to the page
            // manager's popup stack.
            var content = RefManager.resourceManager.LoadPrefab<SettingPopupContent>("PopupContents/SettingPopupContent");
            content.InitData();
            RefManager.pageManager.PushPopupPage(content.gameObject);
        }

        private void ChangeSoundImg()
        {
            if (RefManager.player.bgmMute)
            {
                soundBtn.GetComponent<Image>().sprite = RefManager.resourceManager.LoadLocalSprite("Home/sound_off");
            }
            else
            {
                soundBtn.GetComponent<Image>().sprite = RefManager.resourceManager.LoadLocalSprite("Home/sound_on");
            }
        }

        private void twitterBtnOnClick()
        {
            // With no valid token the tap does nothing, and no confirmation is shown.
            if (!TwitterAPI.Instance.CheckTokenStatus())
            {
                return;
            }

            // Only the OK delegate does anything, and Cancel closes the popup with an empty
            // delegate.
            RefManager.pageManager.PushPopupPage("スクリーンショット", "スクリーンショットを投稿しますか？", OK, delegate { }, "OK", "Cancle");
            
        }


        void OK()
        {
            StartCoroutine(ScreenShot());
        }

        IEnumerator ScreenShot()
        {
            // ReadPixels must wait until the frame has finished rendering, or it would capture an
            // incomplete frame buffer.
            yield return new WaitForEndOfFrame();
            // RGB24 drops alpha, and false disables mipmaps, which a one-off capture does not
            // need.
            var screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
            screenShot.Apply();


            // The shown count is deadCount plus one, so a player with 0 deaths posts 1.
            // Only a successful post grants the speed-up.
            TwitterAPI.Instance.PostTwitter(string.Format(RefManager.lanManager.Text(LanguageJP.Home_Twitter_DefStr_Txt), (RefManager.player.deadCount+1).ToString()), (b) => {
                if (b) {
                    RefManager.battleManager.AddSpeedUp(30);
                }
            }, screenShot.EncodeToPNG());
            // The PNG bytes were already encoded for the post, so the texture can be freed at
            // once.
            Destroy(screenShot);
        }
        #endregion
    }
}
