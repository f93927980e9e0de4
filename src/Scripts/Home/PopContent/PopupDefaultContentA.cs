/*
 * Lays out a general message popup with an optional title and either one or two buttons, sizing it
 * to the message text. Awake binds the OK and cancel buttons once. One InitData overload shows
 * both buttons; the other hides cancel and clears its callback. Both overloads set the message
 * first, because its preferred height drives the popup height. Each button plays a sound, pops the
 * popup page and then runs its stored callback if there is one.
 */
using UnityEngine;
using UnityEngine.UI;
using Scripts.Manager;
namespace Scripts.Home.PopContent {
    public class PopupDefaultContentA : MonoBehaviour {
        public delegate void ButtonCallBack();

        #region Ref

        public Button okBtn;

        public Button cancleBtn;

        public Text title;

        public Text message;

        public Image lineImg;

        #endregion

        #region Local Data

        private ButtonCallBack _okButtonCallback;

        private ButtonCallBack _cancleButtonCallback;

        #endregion

        void Awake() {
            RefManager.actionManager.ButtonClick(OKBtnOnClick, okBtn);
            RefManager.actionManager.ButtonClick(CancleBtnOnClick, cancleBtn);
        }

        /// <summary>
        /// Two-button form: cancel is shown and OK is moved to x -314, keeping its current y.
        /// </summary>
        public void InitData(
            ButtonCallBack okButton, 
            ButtonCallBack cancleButton, 
            string title,
            string message,
            string okContent = "OK",
            string cancleContent = "Cancle"
            )
        {
            this.message.text = message;

            // The cast truncates: a preferredHeight of 160.7 gives changeY 60, so the popup is 860
            // tall with a title or 660 without.
            int changeY = (int)this.message.preferredHeight - 100;

            // A null or empty title hides both the title and the divider line, drops 200 of height
            // and raises the message by 100.
            if (string.IsNullOrEmpty(title)) {
                this.title.gameObject.SetActive(false);
                lineImg.gameObject.SetActive(false);

                GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 600+changeY);
                this.message.rectTransform.anchoredPosition = new Vector3(0, 100);
            }
            else {
                this.title.gameObject.SetActive(true);
                lineImg.gameObject.SetActive(true);

                this.title.text = title;
                GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 800 + changeY);
                this.message.rectTransform.anchoredPosition = new Vector3(0, 0);
            }
            
            _okButtonCallback = okButton;
            _cancleButtonCallback = cancleButton;

            // Reactivates cancel, which the one-button overload may have hidden on this same
            // instance.
            cancleBtn.gameObject.SetActive(true);

            var rtf = okBtn.GetComponent<RectTransform>();
            rtf.anchoredPosition3D = new Vector3(-314, rtf.anchoredPosition3D.y);
        }

        /// <summary>
        /// One-button form: cancel is hidden and its callback cleared, so a callback left from an
        /// earlier two-button call can't fire. OK is moved to x -107.
        /// </summary>
        public void InitData(
          ButtonCallBack okButton, 
          string title,
          string message,
          string okContent = "OK"
          )
        {
            this.message.text = message;

            int changeY = (int)this.message.preferredHeight - 100;

            if (string.IsNullOrEmpty(title)) {
                this.title.gameObject.SetActive(false);
                lineImg.gameObject.SetActive(false);

                GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 600 + changeY);
                this.message.rectTransform.anchoredPosition = new Vector3(0, 100);
            }
            else {
                this.title.gameObject.SetActive(true);
                lineImg.gameObject.SetActive(true);

                this.title.text = title;
                GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 800 + changeY);
                this.message.rectTransform.anchoredPosition = new Vector3(0, 0);
            }
            _okButtonCallback = okButton;
            _cancleButtonCallback = null;

            cancleBtn.gameObject.SetActive(false);
            var rtf = okBtn.GetComponent<RectTransform>();
            rtf.anchoredPosition3D = new Vector3(-107, rtf.anchoredPosition3D.y);
        }
        void Start() {
            
        }

        

        void Update() {

        }

        void OKBtnOnClick() {
            RefManager.audioManager.PlaySEAudio(AudioManager.selectOKSE);
            RefManager.pageManager.PopPopupPage();

         
            // With a null callback the button only plays its sound and closes the popup.
            if (_okButtonCallback != null) {
                _okButtonCallback.Invoke();
            }
        }

        /// <summary>
        /// Mirrors OKBtnOnClick with the cancel sound and callback; the pop still comes before the
        /// callback.
        /// </summary>
        void CancleBtnOnClick() {
            RefManager.audioManager.PlaySEAudio(AudioManager.selectNOSE);
            RefManager.pageManager.PopPopupPage();

            if (_cancleButtonCallback != null) {
                _cancleButtonCallback.Invoke();
            }
        }
    }
}
