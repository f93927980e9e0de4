/*
 * Shows a tweet composer with an optional image, a text box and a live count of the 140 characters
 * left. Awake binds cancel and post and hooks ContentOnChange to the input field. InitData loads
 * the image by resource path, sets localized labels and fills the text. Posting only happens when
 * the length fits and the token check passes. On success it grants a speed-up and replaces this
 * popup with a message popup, and the yes callback runs when that message's OK is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using Scripts.Manager;

public class TwitterPopupContent : MonoBehaviour {

    public delegate void ButtonCallBack();

    #region Ref

    public Image contentImg;

    public InputField contentTxt;

    public Text contentCountTxt;

    public Button cancleBtn;

    public Button postBtn;

    public Text titleTxt;

    #endregion

    #region Local Data

    private ButtonCallBack _yesBtnCallback;

    private ButtonCallBack _noBtnCallback;
    #endregion

    void Awake() {

        RefManager.actionManager.ButtonClick(NOBtnOnClick, cancleBtn);
        RefManager.actionManager.ButtonClick(YESBtnOnClick, postBtn);
        contentTxt.onValueChange.AddListener(ContentOnChange);

    }

    public void InitData(
        string image,
        string defStr, 
        ButtonCallBack yesCallback = null, 
        ButtonCallBack noCallback = null)
    {
        // A null or empty path leaves no sprite, and the post then sends no image bytes.
        if (!string.IsNullOrEmpty(image)) {
            contentImg.sprite = RefManager.resourceManager.LoadLocalSprite(image);
        } else {
            contentImg.sprite = null;
        }
        titleTxt.text =  RefManager.lanManager.Text(LanguageJP.Popup_Twitter_Title_Txt);
        cancleBtn.GetComponentInChildren<Text>().text = RefManager.lanManager.Text(LanguageJP.Popup_Twitter_Cancle_Txt);
        postBtn.GetComponentInChildren<Text>().text = RefManager.lanManager.Text(LanguageJP.Popup_Twitter_Post_Txt);
        // The counter is reset to the full 140 before the default text is placed in the field.
        contentCountTxt.text = "140";
        contentTxt.text = defStr;

        _yesBtnCallback = yesCallback;
        _noBtnCallback = noCallback;
    }

    public void ContentOnChange(string text) {
        // Example: 150 characters gives -10, takes the else branch and disables posting; exactly
        // 140 gives 0 and stays enabled.
        contentCountTxt.text = (140 - text.Length).ToString();
        Color countColor;
        Color postColor;
        if ((140 - text.Length) >= 0) {
            ColorUtility.TryParseHtmlString("#96949b", out countColor);
            ColorUtility.TryParseHtmlString("#0040dc", out postColor);
            postBtn.interactable = true;
        }
        else {

            ColorUtility.TryParseHtmlString("#f7b5b6", out countColor);
            ColorUtility.TryParseHtmlString("#b8b8b8", out postColor);
            postBtn.interactable = false;
        }
        postBtn.GetComponentInChildren<Text>().color = postColor;
        contentCountTxt.color = countColor;

    }

    public void YESBtnOnClick() {

        // Checked again here because the method is public and can be called regardless of the
        // button's interactable state.
        if(contentTxt.text.Length >140) {
            return;
        }

        // If the token check fails, nothing happens and the popup stays open.
        if (TwitterAPI.Instance.CheckTokenStatus()) {
            TwitterAPI.Instance.PostTwitter(contentTxt.text, (b) => {
                // A failed post leaves the popup open and runs no callback.
                if (b) {
                    RefManager.battleManager.AddSpeedUp(30);
                    RefManager.pageManager.PopPopupPage();
                    // The yes callback is deferred to the follow-up message's OK button rather
                    // than run here.
                    RefManager.pageManager.PushPopupPage(string.Empty, "投稿しました", () => {
                        if (_yesBtnCallback != null) {
                            _yesBtnCallback.Invoke();
                        }
                    }, "OK");
                }
            },
            contentImg.sprite == null ? null : contentImg.sprite.texture.EncodeToPNG());
        }
        

        
    }

    /// <summary>
    /// Cancel plays no sound; it pops the popup, then runs the optional callback.
    /// </summary>
    public void NOBtnOnClick() {
        
        RefManager.pageManager.PopPopupPage();

        if (_noBtnCallback != null) {
            _noBtnCallback.Invoke();
        }
    }
}
