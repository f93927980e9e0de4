/*
 * Shows the outcome of an event as a success or failure layout with an icon, a description, an OK
 * button, a failure button and a share button. Each InitData overload records which kind of result
 * it shows, a boss encounter or a hero level-up, and clears the other kind. The share handler uses
 * that record to build matching text. While enabled, the content keeps asking for the inner
 * banner, and each of its three click handlers hides the banner again.
 */
using UnityEngine;
using UnityEngine.UI;
using Scripts.Manager;
using System.Collections.Generic;

public class EventResultContent : MonoBehaviour {
    public Image bgImage;
    public Image iconImage;
    public Image titleTxt;
    public Text descTxt;
    public Button yesBtn;
    public Button failImg;
    public Button twitterBtn;

    public delegate void ButtonCallBack();

    ButtonCallBack _yesBtnCallback;

    string image;

    MasterHeroe hero;
    /// <summary>
    /// The default pair has a null Value, which the share handler reads as "no boss result".
    /// </summary>
    KeyValuePair<string, PlayerDataLogic.BossAppear> bossAppearKV = new KeyValuePair<string, PlayerDataLogic.BossAppear>();

    void Awake() {
        RefManager.actionManager.ButtonClick(YESBtnOnClick, yesBtn);
        RefManager.actionManager.ButtonClick(TwitterBtnOnclick, twitterBtn);
        RefManager.actionManager.ButtonClick(FailImgOnClick, failImg);
    }

    /// <summary>
    /// イベント結果
    /// </summary>
    /// <param name="image"></param>
    /// <param name="title"></param>
    /// <param name="desc"></param>
    /// <param name="success"></param>
    /// <param name="bossAppearKV"></param>
    public void InitData(string image, string title, string desc, bool success, KeyValuePair<string, PlayerDataLogic.BossAppear> bossAppearKV,ButtonCallBack yesCallback) {
        this.image = image;
        this.bossAppearKV = bossAppearKV;
        // Cleared so that a share after this call takes the boss branch or nothing, never a stale
        // hero.
        this.hero = null;
        // Only the success branch replaces the background sprite. On failure, the fail button
        // takes the place of the icon and title.
        if (success) {
            bgImage.sprite = RefManager.resourceManager.LoadLocalSprite("Home/event_bg_success");
            failImg.gameObject.SetActive(false);
            iconImage.gameObject.SetActive(true);
            titleTxt.gameObject.SetActive(true);
            titleTxt.GetComponentInChildren<Text>().text = title;
        } else {
            failImg.gameObject.SetActive(true);
            iconImage.gameObject.SetActive(false);
            titleTxt.gameObject.SetActive(false);
        }
        // Assigned in both branches, even when the icon is hidden.
        iconImage.sprite = RefManager.resourceManager.LoadLocalSprite(image);
        descTxt.text = desc;
        yesBtn.GetComponentInChildren<Text>().text = RefManager.lanManager.Text(LanguageJP.Event_Result_OKBTN_Txt);
        twitterBtn.GetComponentInChildren<Text>().text = RefManager.lanManager.Text(LanguageJP.Popup_Lib_Twitter_Txt);
        _yesBtnCallback = yesCallback;
    }

    /// <summary>
    /// イベント結果レベルアップバージョン
    /// </summary>
    /// <param name="image"></param>
    /// <param name="title"></param>
    /// <param name="desc"></param>
    /// <param name="success"></param>
    /// <param name="hero"></param>
    public void InitData(string image, string title, string desc, bool success, MasterHeroe hero, ButtonCallBack yesCallback) {
        this.image = image;
        this.hero = hero;
        // Reset to the default pair so that a share after this call takes the hero branch.
        this.bossAppearKV = new KeyValuePair<string, PlayerDataLogic.BossAppear>();
        if (success) {
            bgImage.sprite = RefManager.resourceManager.LoadLocalSprite("Home/event_bg_success");
            failImg.gameObject.SetActive(false);
            iconImage.gameObject.SetActive(true);
            titleTxt.gameObject.SetActive(true);
            titleTxt.GetComponentInChildren<Text>().text = title;
        } else {
            failImg.gameObject.SetActive(true);
            iconImage.gameObject.SetActive(false);
            titleTxt.gameObject.SetActive(false);
        }
        iconImage.sprite = RefManager.resourceManager.LoadLocalSprite(image);
        descTxt.text = desc;
        yesBtn.GetComponentInChildren<Text>().text = RefManager.lanManager.Text(LanguageJP.Event_Result_OKBTN_Txt);
        twitterBtn.GetComponentInChildren<Text>().text = RefManager.lanManager.Text(LanguageJP.Popup_Lib_Twitter_Txt);
        _yesBtnCallback = yesCallback;
    }

    // Update is called once per frame
    void Update() {
        // Requests the banner on every frame this content is active, not only once when it is
        // enabled.
        RefManager.battleManager.ShowInnerBanner();
    }

    void OnEnable() {
        RefManager.battleManager.ShowInnerBanner();
    }

    void OnDisable() {
        RefManager.battleManager.HideInnerBanner();
    }

    /// <summary>
    /// YESボタンの作業
    /// </summary>
    private void YESBtnOnClick() {
        RefManager.audioManager.PlaySEAudio(AudioManager.selectOKSE);
        // Pops with false, where the failure button pops with true. Both handlers then run the
        // same callback and hide the banner.
        RefManager.pageManager.PopPopupPage(false);
        if(_yesBtnCallback != null) {
            _yesBtnCallback();
        }
        RefManager.battleManager.HideInnerBanner();
    }

    /// <summary>
    /// failImgボタンの作業: closes like YES, but shows the popup stacked beneath again.
    /// </summary>
    private void FailImgOnClick() {
        RefManager.audioManager.PlaySEAudio(AudioManager.selectNOSE);
        RefManager.pageManager.PopPopupPage(true);
        if (_yesBtnCallback != null) {
            _yesBtnCallback();
        }
        RefManager.battleManager.HideInnerBanner();
    }

    private void TwitterBtnOnclick() {
        var go = RefManager.resourceManager.LoadPrefab<TwitterPopupContent>("PopupContents/TwitterPopupContent");
        // A boss result takes priority over a hero. When neither is set, the share popup is pushed
        // without InitData.
        if (bossAppearKV.Value != null) {
            if (bossAppearKV.Value.isWin) {
                go.InitData(image, string.Format(RefManager.lanManager.Text(LanguageJP.Popup_Twitter_Event_Win_DefStr_Txt), MasterTableBase<MasterBoss>.instatnce.AllDic[bossAppearKV.Key].Name), null, null);
            } else {
                // A lose share adds the localized failure reason, found by using the result's
                // reason as the index into Boss_Fail_Reason.
                go.InitData(image, string.Format(RefManager.lanManager.Text(LanguageJP.Popup_Twitter_Event_Lose_DefStr_Txt), MasterTableBase<MasterBoss>.instatnce.AllDic[bossAppearKV.Key].Name, RefManager.lanManager.Text(LanguageJP.Boss_Fail_Reason[bossAppearKV.Value.reason])), null, null);
            }
        } else if (hero != null) {
            go.InitData(ResourceManager.GetHeroIcon(hero.ID), string.Format(RefManager.lanManager.Text(LanguageJP.Popup_Twitter_LevelUp_DefStr_Txt), hero.Name), null, null);
        }
        // The banner is hidden before the share popup is pushed on top.
        RefManager.battleManager.HideInnerBanner();
        RefManager.pageManager.PushPopupPage(go.gameObject);
    }
}
