/*
 * Shows one event in a popup with its icon, title, attribute line, description and, while the
 * event is still waiting, a countdown. InitData fills the widgets and stores every argument in
 * fields. Each frame, Update polls the player's remaining seconds and calls InitData again
 * whenever that value changes. While the event waits, YES asks whether to clear the wait; once the
 * wait is zero, YES closes the popup and runs the caller's callback. NO always closes the popup
 * and runs its optional callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Scripts.Manager;
using System.Collections.Generic;

public class EventPopupContent : MonoBehaviour {
    public Image itemImg;
    public Image itemBGImg;
    public Text itemTitleTxt;
    public Text itemProTxt;
    public Text itemInfoTxt;
    public Text itemProcessTxt;
    public Button noBtn;
    public Button yesBtn;

    /// <summary>
    /// Original local positions of the objects that ReCheckTextPos moves, filled only on its first
    /// call. Index i matches the i-th object in that first list, so later calls must pass the same
    /// objects in the same order.
    /// </summary>
    List<Vector3> vecs = new List<Vector3>();

    Vector2 bgVec2;

    public delegate void ButtonCallBack();

    ButtonCallBack _yesBtnCallback;
    ButtonCallBack _noBtnCallback;

    string image;

    string name;
    string pro;
    string info;
    int processSecond;
    MasterEvent masterEvent;

    /// <summary>
    /// These copies exist only so Update can pass the same callbacks back into InitData; the click
    /// handlers read the underscore fields, which hold the same values.
    /// </summary>
    ButtonCallBack yesCallback;
    ButtonCallBack noCallback;

    void Awake() {
        RefManager.actionManager.ButtonClick(NOBtnOnClick, noBtn);
        RefManager.actionManager.ButtonClick(YESBtnOnClick, yesBtn);
    }

    public void InitData(MasterEvent masterEvent, string image, string name, string pro
        , string info, int processSecond, ButtonCallBack yesCallback, ButtonCallBack noCallback = null) {
        this.masterEvent = masterEvent;
        this.image = image;
        this.name = name;
        this.pro = pro;
        this.info = info;
        this.processSecond = processSecond;
        this.yesCallback = yesCallback;
        this.noCallback = noCallback;
        itemImg.sprite = RefManager.resourceManager.LoadLocalSprite(image);
        itemTitleTxt.text = name;
        // A positive value means the event is still waiting, so the YES label becomes the ad text
        // at size 48. Zero or less shows the OK label at size 60 and clears the countdown.
        if (processSecond > 0) {
            // 3725 seconds shows as 01:02:05.
            itemProcessTxt.text = string.Format(RefManager.lanManager.Text(LanguageJP.Event_Item_WaitTime_Txt), string.Format("{0:D2}", (processSecond / 3600)), string.Format("{0:D2}", (processSecond % 3600 / 60)), string.Format("{0:D2}", (processSecond % 3600 % 60)));
            yesBtn.GetComponentInChildren<Text>().text = RefManager.lanManager.Text(LanguageJP.Popup_Event_AD_Btn_Txt);
            yesBtn.GetComponentInChildren<Text>().fontSize = 48;
        } else {
            yesBtn.GetComponentInChildren<Text>().text = RefManager.lanManager.Text(LanguageJP.Popup_Event_OK_Btn_Txt);
            yesBtn.GetComponentInChildren<Text>().fontSize = 60;
            itemProcessTxt.text = string.Empty;
        }
        itemProTxt.text = string.Format(RefManager.lanManager.Text(LanguageJP.Event_Item_Pro_Txt), pro);
        noBtn.GetComponentInChildren<Text>().text = RefManager.lanManager.Text(LanguageJP.Popup_Event_Close_Btn_Txt);
        itemInfoTxt.text = info;
        _yesBtnCallback = yesCallback;
        _noBtnCallback = noCallback;

        // Runs after the description is set, because the layout is derived from its preferred
        // height.
        ReCheckTextPos(itemInfoTxt, itemBGImg, new List<Component> { noBtn, yesBtn, itemProTxt, itemProcessTxt });
    }

    void Update() {
        var process = RefManager.player.CanFireEvent(masterEvent.ID, masterEvent.ProcessTime);
        
        // Any change, up or down, rebuilds the whole popup, so the countdown and button refresh
        // once per changed value rather than every frame.
        if(processSecond != process) {
            InitData(masterEvent, image, name, pro, info, process, yesCallback, noCallback);
        }
    }

    private void YESBtnOnClick() {
        // While waiting, YES leaves this popup open and pushes a yes/no confirmation whose yes
        // action shows the popup banner and resets this event's time.
        if (processSecond > 0) {
            RefManager.pageManager.PushPopupPage(string.Empty, RefManager.lanManager.Text(LanguageJP.Event_Time_Clear_Txt), delegate () {
                RefManager.battleManager.ShowPopupBanner(null, true);
                RefManager.player.ResetEventTime(masterEvent.ID);
            }, null, RefManager.lanManager.Text(LanguageJP.Common_Yes_Txt), RefManager.lanManager.Text(LanguageJP.Common_No_Txt));
        } else {
            RefManager.audioManager.PlaySEAudio(AudioManager.selectOKSE);
            RefManager.pageManager.PopPopupPage(true);
            if (_yesBtnCallback != null) {
                _yesBtnCallback();
            }
        }
    }

    private void NOBtnOnClick() {
        RefManager.audioManager.PlaySEAudio(AudioManager.selectNOSE);
        RefManager.pageManager.PopPopupPage(true);
        if (_noBtnCallback != null) {
            _noBtnCallback();
        }
    }

    void ReCheckTextPos(Text txt, Component bgObject, List<Component> objs) {
        if (vecs.Count == 0) {
            foreach (var obj in objs) {
                vecs.Add(obj.transform.localPosition);
            }
            bgVec2 = bgObject.GetComponent<RectTransform>().sizeDelta;
        }
        // Growth over a 70-unit baseline. With a preferred height of 130, plusSize is 60, so each
        // listed object moves 60 down and the background grows 60 taller. Text shorter than 70
        // gives a negative value that moves them up and shrinks the background.
        float plusSize = txt.preferredHeight - 70f;
        for(var i = 0; i < objs.Count; i++) {
            objs[i].transform.localPosition = new Vector3(vecs[i].x, vecs[i].y - plusSize, vecs[i].z);
        }
        bgObject.GetComponent<RectTransform>().sizeDelta = new Vector2(bgVec2.x, bgVec2.y + plusSize);
        // Re-centres this popup vertically. With a 500-high background, plusSize 60 and a 600-high
        // own rect, y becomes (560 - 600) / 2 = -20.
        this.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, (bgVec2.y + plusSize - this.GetComponent<RectTransform>().sizeDelta.y) / 2, this.gameObject.transform.localPosition.z);
    }
}
