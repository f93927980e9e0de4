/*
 * Fills a library item popup with a name, description, icon and localized button labels, then
 * resizes the layout to fit the description. Awake binds the close and share buttons to their
 * handlers. InitData stores the callbacks and picks one of two layouts from the icon width.
 * ReCheckTextPos then stretches the background and shifts the buttons by the text height,
 * measuring from positions cached on its first run. Either button plays a sound, pops the popup
 * page and then runs its callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Scripts.Manager;
using System.Collections.Generic;

public class LibPopupContent : MonoBehaviour {

    public delegate void ButtonCallBack();

    #region Ref

    public Image itemIconImg;

    public Image itemBGImg;

    public Text itemNameTxt;

    public Text itemDescTxt;

    public Button itemCloseBtn;

    public Button itemTwitterBtn;
    #endregion

    #region Local Data

    private ButtonCallBack _yesBtnCallback;

    private ButtonCallBack _noBtnCallback;

    /// <summary>
    /// The background size captured on the first ReCheckTextPos call; later calls resize from this
    /// base, so repeated InitData calls on one instance don't add up.
    /// </summary>
    Vector2 bgVec2;

    /// <summary>
    /// Local positions of the buttons, in the order of the list passed to ReCheckTextPos, captured
    /// only while this list is empty.
    /// </summary>
    List<Vector3> vecs = new List<Vector3>();
    #endregion

    void Awake () {

        RefManager.actionManager.ButtonClick(NOBtnOnClick, itemCloseBtn);
        RefManager.actionManager.ButtonClick(YESBtnOnClick, itemTwitterBtn);

    }

    public void InitData(string name, string desc, Sprite sprite,Vector2 imgSize, ButtonCallBack yesCallback, ButtonCallBack noCallback = null) {

        itemNameTxt.text = name;
        itemDescTxt.text = desc;

        itemIconImg.sprite = sprite;
        itemIconImg.GetComponent<RectTransform>().sizeDelta = imgSize;

        _yesBtnCallback = yesCallback;
        _noBtnCallback = noCallback;

        itemCloseBtn.GetComponentInChildren<Text>().text = RefManager.lanManager.Text(LanguageJP.Popup_Lib_Close_Txt);
        itemTwitterBtn.GetComponentInChildren<Text>().text = RefManager.lanManager.Text(LanguageJP.Popup_Lib_Twitter_Txt);

        // A 600-wide icon gets the lower icon position and an offset of 400. That moves the text
        // down 200 further and grows the layout 200 more than the other branch.
        if (imgSize.x == 600) {
            itemIconImg.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 35);
            ReCheckTextPos(itemDescTxt, itemBGImg, new List<Component>() { itemCloseBtn ,  itemTwitterBtn}, 400);
        }
        else {
            itemIconImg.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 135);
            ReCheckTextPos(itemDescTxt, itemBGImg, new List<Component>() { itemCloseBtn, itemTwitterBtn },0);
        }
        
    }

    void Start () {
        
    }

    void Update () {
        
    }

    void YESBtnOnClick() {
        RefManager.audioManager.PlaySEAudio(AudioManager.selectOKSE);
        RefManager.pageManager.PopPopupPage();


        // The callback runs after the popup has already been popped.
        if (_yesBtnCallback != null) {
            _yesBtnCallback.Invoke();
        }
    }

    void NOBtnOnClick() {
        RefManager.audioManager.PlaySEAudio(AudioManager.selectNOSE);
        RefManager.pageManager.PopPopupPage();

        if (_noBtnCallback != null) {
            _noBtnCallback.Invoke();
        }
    }

    void ReCheckTextPos(Text txt,Component bgObject, List<Component> objs,int before = 0) {
        if (vecs.Count == 0) {
            foreach (var item in objs) {
                vecs.Add(item.transform.localPosition);
            }
            bgVec2 = bgObject.GetComponent<RectTransform>().sizeDelta;
        }
        // before is an int, so before/2 truncates; with 400 the text sits at -362.5, and with 0 at
        // -162.5.
        txt.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,-162.5f- before/2);
        // Example: preferredHeight 100 with before 400 gives 100 - 70 + 200 = 230, so the buttons
        // drop 230 and the background grows 230.
        float changey =  txt.preferredHeight - 70 + before / 2;
        for (int i = 0; i < objs.Count; i++) {
            objs[i].transform.localPosition =
                new Vector3(vecs[i].x, vecs[i].y - changey, vecs[i].z);
        }
        bgObject.GetComponent<RectTransform>().sizeDelta =
            new Vector2(bgVec2.x, bgVec2.y + changey);
        // Sets the popup's y to half of how far the grown background exceeds its own height: base
        // 500, changey 230 and own height 600 give (730 - 600) / 2 = 65.
        gameObject.transform.localPosition =
            new Vector3( gameObject.transform.localPosition.x,( bgVec2.y+ changey - GetComponent<RectTransform>().sizeDelta.y)/2, gameObject.transform.localPosition.z );
    }
}
