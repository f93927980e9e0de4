/*
 * Edits the BGM mute, SE mute and push notification settings as pending copies, writing them to
 * the player only when confirmed. InitData must run first to load the copies from the player. Each
 * toggle button flips its copy and redraws itself through ONOFFBtnInit. Yes commits all three
 * values, removes local notifications when push is off and makes the audio manager recheck mute.
 * No just closes, dropping the changes.
 */
using UnityEngine;
using UnityEngine.UI;
using Scripts.Manager;

namespace Scripts.Home.PopContent {
    public class SettingPopupContent : MonoBehaviour {
        #region refdata
        public Button bgmBtn;

        public Button seBtn;

        public Button pushBtn;

        public Button yesBtn;

        public Button noBtn;
        #endregion

        /// <summary>
        /// These are pending values: true for bgm and se means muted, while pushTmp true means
        /// notifications are on.
        /// </summary>
        private bool bgmTmp;

        private bool seTmp;

        private bool pushTmp;

        // Use this for initialization
        void Awake() {
            RefManager.actionManager.ButtonClick(BGMBtnOnClick, bgmBtn);
            RefManager.actionManager.ButtonClick(SEBtnOnClick, seBtn);
            RefManager.actionManager.ButtonClick(PushBtnOnClick, pushBtn);
            RefManager.actionManager.ButtonClick(YesBtnOnClick, yesBtn);
            RefManager.actionManager.ButtonClick(NoBtnOnClick, noBtn);
        }

        public void InitData() {


            bgmTmp = RefManager.player.bgmMute ;
            seTmp = RefManager.player.seMute;
            pushTmp = RefManager.player.pushNoti;

            ONOFFBtnInit(bgmBtn, bgmTmp);
            ONOFFBtnInit(seBtn, seTmp);
            // Push is inverted because its flag means enabled, whereas ONOFFBtnInit expects an off
            // flag; pushNoti true draws ON.
            ONOFFBtnInit(pushBtn, !pushTmp);
        }

        void BGMBtnOnClick() {
            // This is plain negation; only the pending value and the button change, not the
            // player.
            bgmTmp = bgmTmp ? false : true;

            ONOFFBtnInit(bgmBtn, bgmTmp);
        }

        void SEBtnOnClick()
        {
            seTmp = seTmp ? false : true;

            ONOFFBtnInit(seBtn, seTmp);
        }

        void PushBtnOnClick() {
            pushTmp = pushTmp ? false : true;

            // Redraws with the inverted flag, for the same reason as in InitData.
            ONOFFBtnInit(pushBtn, !pushTmp);
        }

        void YesBtnOnClick() {
            RefManager.player.bgmMute = bgmTmp;
            RefManager.player.seMute = seTmp;
            RefManager.player.pushNoti = pushTmp;

            // Reads back the value just written, so this follows pushTmp.
            if (RefManager.player.pushNoti == false) {
                SDKTool.Instance.RemoveLocalNotification(string.Empty);
            }

            // Runs after the mute flags are written, so the audio manager sees the new values.
            RefManager.audioManager.ReCheckMute();

            RefManager.pageManager.PopPopupPage();
        }

        void NoBtnOnClick() {

            // Pending toggles are discarded, since nothing was written to the player.
            RefManager.pageManager.PopPopupPage();
        }

        /// <summary>
        /// isOff true draws the "no" sprites and the label OFF, and false draws the "yes" sprites
        /// and ON.
        /// </summary>
        void ONOFFBtnInit(Button btn,bool isOff) {
            if (isOff) {
                btn.image.sprite = RefManager.resourceManager.LoadLocalSprite("Home/button_no");
                // A new SpriteState replaces every transition sprite, so only the pressed sprite
                // is set.
                SpriteState st = new SpriteState();
                st.pressedSprite = RefManager.resourceManager.LoadLocalSprite("Home/button_no_on");
                btn.spriteState = st;
                btn.GetComponentInChildren<Text>().text = "OFF";
            }
            else
            {
                btn.image.sprite = RefManager.resourceManager.LoadLocalSprite("Home/button_yes");
                SpriteState st = new SpriteState();
                st.pressedSprite = RefManager.resourceManager.LoadLocalSprite("Home/button_yes_on");
                btn.spriteState = st;
                btn.GetComponentInChildren<Text>().text = "ON";
            }
        }

    }
}
