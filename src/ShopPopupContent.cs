/*
 * Fills a shop item popup with an image, tint, name, cost and description, then stretches it to
 * the description height. ReCheckTextPos caches the buttons' positions and the background size on
 * its first call and works out the layout from them each time. Repeated InitData calls on one
 * instance therefore don't compound. Yes and no each play a sound, pop the popup page and then
 * invoke their callback if set.
 */
using UnityEngine;
using UnityEngine.UI;
using Scripts.Manager;
using System.Collections.Generic;


public class ShopPopupContent : MonoBehaviour {

    public delegate void ButtonCallBack();

    #region Ref

    public Image itemImg;

    public Image itemBGImg;

    public Text itemNameTxt;

    public Text itemCostTxt;

    public Text itemInfoTxt;

    public Button noBtn;

    public Button yesBtn;

    #endregion

    #region Local Data

    private ButtonCallBack _yesBtnCallback;

    private ButtonCallBack _noBtnCallback;

    Vector2 bgVec2;

    List<Vector3> vecs = new List<Vector3>();
    #endregion
    void Awake () {

        RefManager.actionManager.ButtonClick(NOBtnOnClick, noBtn);
        RefManager.actionManager.ButtonClick(YESBtnOnClick, yesBtn);

    }

    public void InitData(Sprite image,Color color ,string name, string point, string info, ButtonCallBack yesCallback, ButtonCallBack noCallback = null)
    {
        itemImg.sprite = image;
        itemImg.color = color;

        itemNameTxt.text = name;

        // The cost is shown as the point string followed by two spaces and G.
        itemCostTxt.text = point + "  G";

        itemInfoTxt.text = info;


        _yesBtnCallback = yesCallback;
        _noBtnCallback = noCallback;

        // Buttons are passed no first, then yes, and their cached positions are stored in that
        // same order.
        ReCheckTextPos(itemInfoTxt, itemBGImg, new List<Component>() { noBtn,yesBtn });
    }

    void Start () {
        
    }

    void Update () {
        
    }

    void YESBtnOnClick() {
        RefManager.audioManager.PlaySEAudio(AudioManager.selectOKSE);
        RefManager.pageManager.PopPopupPage();


        // The callback runs after the popup has been popped, and only if one was given.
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

    void ReCheckTextPos(Text txt, Component bgObject, List<Component> objs) {
        if (vecs.Count == 0) {
            foreach (var item in objs) {
                vecs.Add( item.transform.localPosition);
            }
            bgVec2 = bgObject.GetComponent<RectTransform>().sizeDelta;

        }
        // A text height of 70 leaves the layout as built. At 130, changey is 60, so the buttons
        // drop 60 and the background grows 60; text shorter than 70 lifts them and shrinks it.
        float changey = txt.preferredHeight - 70;
         for (int i = 0; i < objs.Count; i++) {
            objs[i].transform.localPosition =
                new Vector3(vecs[i].x, vecs[i].y - changey, vecs[i].z);
        }
        bgObject.GetComponent<RectTransform>().sizeDelta =
            new Vector2(bgVec2.x, bgVec2.y + changey);
        // This offset isn't halved as in the library popup: base height 400, changey 60 and own
        // height 500 give y = -40.
        gameObject.transform.localPosition =
            new Vector3(gameObject.transform.localPosition.x, bgVec2.y + changey - GetComponent<RectTransform>().sizeDelta.y, gameObject.transform.localPosition.z);
    }
}
