/*
 * Runs a scripted tutorial as a state machine keyed on RefManager.player.tutorialStep.
 * TutorialLogic dispatches to one StepN method per call, and Step0 accumulates Time.deltaTime, so
 * it expects to be called once per frame. Most steps do their setup once, guarded by a flag or a
 * null field, and then poll a game condition. A step ends by incrementing tutorialStep, either in
 * that poll or inside a callback. Setup chains ShowText, whose SkipCallback arms the next stage,
 * with ShowSign pointing at a spot and actionManager allow-lists in which each tap's callback sets
 * up the following tap.
 */
namespace Scripts.Manager
{
    using UnityEngine;
    using UnityEngine.UI;
    using Scripts.Home.Tutorial;

    /// <summary>
    /// The fields below are per-step progress markers. None is reset anywhere in this class, so
    /// each step's setup is tied to a single run of this instance.
    /// </summary>
    public class TutorialManager : MonoBehaviour
    {
        //==== T0
        private float step0Count = 0.2f;
        /// <summary>
        /// Seconds since the last line-break pause. It starts at 1 so the first call already
        /// exceeds Step0's 0.8 threshold and typing begins at once.
        /// </summary>
        private float step0SoundTime = 1f;
        private bool step0Go = false;
        private string storyText = string.Empty;
        private TutorialStory story;
        /// <summary>
        /// Seconds spent after the whole story text is shown. Step0 closes the story once this
        /// passes 2.
        /// </summary>
        private float step0WaitTime;
        /// <summary>
        /// Index of the latest line break already revealed. Because it starts at 0, a break at
        /// index 0 never triggers a pause.
        /// </summary>
        private float lastwrapindex = 0;

        //==== T1

        private VallevelCommon step1Mon1;
        /// <summary>
        /// These are the Step1 monsters. Step3 reuses step1Mon1 and step1Mon2 for its own pair, and
        /// a null step1Mon1 is what tells Step1 to run its setup.
        /// </summary>
        private VallevelCommon step1Mon2;
        private VallevelCommon step1Mon3;
        private bool step1Go = false;

        //==== T2
        private bool step2Go = false;

        //==== T3

        private BossLogic bossLogic;
        private bool step3Go = false;

        //==== T4

        private bool hasGoStep4 = false;
        private bool hasGoStep5 = false;

        private bool hasGoStep6 = false;

        //==== T5
        private ItemLogic item;
        private bool hasGoStep7 = false;
        /// <summary>
        /// This is 0 before Step8's text is dismissed, 1 while the sign should follow the item, and
        /// 2 once the item control has been tapped.
        /// </summary>
        private int itemTapOver = 0;

        private bool step8Go = false;

        private bool step9Go = false;

        private bool step10Go = false;

        /// <summary>
        /// The text box and sign are created on first use by ShowText and ShowSign and then reused
        /// for every later step.
        /// </summary>
        private TutorialText tutorialText;

        private TutorialSign tutorialSign;

        public TutorialManager()
        {

        }

        private void Awake()
        {
            // Publishes this instance through RefManager, the same static hub the steps use to
            // reach player, footer, audio and battle state.
            RefManager.tutorialManager = this;
        }

        /// <summary>
        /// 教程
        /// </summary>
        public bool TutorialLogic()
        {
            // Once the tutorial is over, this returns true without touching the UI. Otherwise it
            // hides the loading page and makes sure a hero exists, because Step1 reads
            // heroes.targetBeenClick and several steps call HeroesLogic.
            if (TutorialOver())
                return true;
            else
            {
                
                RefManager.footer.HideLoadingPage();
                // The hero is built from the player's heroID at (300, 0) only when none exists, so
                // repeated calls do not duplicate it.
                if(RefManager.battleManager.heroes == null)
                    RefManager.battleManager.CreateHero(RefManager.player.heroID.ToString(), new Vector2(300, 0));
            }

            // Only step0 to step10 have handlers. Any other value does nothing here, and
            // TutorialLogic still returns false.
            switch (RefManager.player.tutorialStep)
            {
                case TSType.step0: Step0(); break;
                case TSType.step1: Step1(); break;
                case TSType.step2: Step2(); break;
                case TSType.step3: Step3(); break;
                case TSType.step4: Step4(); break;
                case TSType.step5: Step5(); break;
                case TSType.step6: Step6(); break;
                case TSType.step7: Step7(); break;
                case TSType.step8: Step8(); break;
                case TSType.step9: Step9(); break;
                case TSType.step10: Step10(); break;
                default: break;
            }
            return false;
        }

        /// <summary>
        /// 教程场景1是否结束
        /// </summary>
        public bool TutorialOver()
        {
            // Either scene1Over or over counts as finished for TutorialLogic, while
            // TutorialAllOver accepts only over.
            return RefManager.player.tutorialStep == TSType.scene1Over || RefManager.player.tutorialStep == TSType.over;
        }

        /// <summary>
        /// 教程是否全部结束
        /// </summary>
        public bool TutorialAllOver()
        {
            return RefManager.player.tutorialStep == TSType.over;
        }

        public void TutorialPlusOver()
        {
            // This moves only from scene1Over to the enum value one above it. At any other step it
            // does nothing, so repeated calls cannot advance further.
            if (RefManager.player.tutorialStep == TSType.scene1Over)
                RefManager.player.tutorialStep++;
        }

        private void Step0()
        {
            // This accumulates on every call, even between reveals, and drives both the reveal
            // threshold and the pause at each line break.
            step0SoundTime += Time.deltaTime;
            if (!this.step0Go)
            {
                // The story object and its text are fetched only on the first call. Later calls
                // just reveal more of storyText.
                this.story = TutorialStory.Create();
                this.storyText = RefManager.lanManager.Text(LanguageJP.Tutorial_0_1_Txt);
                step0Go = true;
            }
            // This runs while the count is below Length + 1, so the final reveal, where
            // (int)step0Count equals Length, still happens and Substring never reaches past the
            // end. With a 10-character text, revealing goes on until the count reaches 11.
            if (step0Count < this.storyText.Length + 1)
            {
                // step0SoundTime is reset only at a new line break. After the 0.8-second pause,
                // each further call reveals again until the next break.
                if (step0SoundTime > 0.8f)
                {
                    string text = storyText.Substring(0, (int)step0Count);
                    story.InitData(text);
                    // Stepping by 0.6 against integer truncation adds a character on about three
                    // calls in five: counts 0.2, 0.8, 1.4, 2.0, 2.6 and 3.2 show 0, 0, 1, 2, 2 and
                    // 3 characters. A sound effect plays on every reveal call.
                    step0Count += 0.6f;
                    RefManager.audioManager.PlaySEAudio(AudioManager.storyTxtSE, false);
                    // A line break later than any seen before restarts the pause by zeroing
                    // step0SoundTime. Earlier breaks are ignored because lastwrapindex only grows.
                    if (lastwrapindex < text.LastIndexOf("\n") && text.Length >= 1)
                    {
                        lastwrapindex = text.LastIndexOf("\n");
                        step0SoundTime = 0f;
                    }
                }
            }
            else
            {
                // Once the text is complete, this waits for more than 2 accumulated seconds, then
                // destroys the story object and advances the step.
                if (this.step0WaitTime > 2)
                {
                    RefManager.resourceManager.DestroyGameObject(story.gameObject, false);
                    RefManager.player.tutorialStep++;
                }
                else
                {
                    this.step0WaitTime += Time.deltaTime;
                }
            }
        }

        private void Step1()
        {
            // Monster row "1" is spawned three times. The integer overload of Random.Range
            // excludes its upper bound, so x falls in -500..399 and y in -400..399.
            if (step1Mon1 == null)
            {
                this.step1Mon1 = RefManager.battleManager.CreateMonster(MasterTableBase<MasterMonster>.instatnce.AllDic["1"], new Vector2(Random.Range(-500, 400), Random.Range(-400, 400)));
                this.step1Mon2 = RefManager.battleManager.CreateMonster(MasterTableBase<MasterMonster>.instatnce.AllDic["1"], new Vector2(Random.Range(-500, 400), Random.Range(-400, 400)));
                this.step1Mon3 = RefManager.battleManager.CreateMonster(MasterTableBase<MasterMonster>.instatnce.AllDic["1"], new Vector2(Random.Range(-500, 400), Random.Range(-400, 400)));

                // Before the text is dismissed, only the home button is allowed, with no callback.
                // The skip callback then adds all three monsters with AddAllowBtn, and tapping any
                // of them hides the sign that points at the first monster.
                RefManager.actionManager.SetAllowBtn(
                    new System.Collections.Generic.KeyValuePair<Button, ActionManager.BtnCallBack>(RefManager.footer.homePageBtn, null));

                this.ShowText(new TutorialText.SkipCallback(() =>
                {
                    ShowSign(this.step1Mon1.GetComponent<RectTransform>().anchoredPosition);

                    RefManager.actionManager.AddAllowBtn(
                        new System.Collections.Generic.KeyValuePair<Button, ActionManager.BtnCallBack>(this.step1Mon1.GetComponent<Button>(),
                        () =>
                        {
                            HideSign();
                        }));

                    RefManager.actionManager.AddAllowBtn(
                        new System.Collections.Generic.KeyValuePair<Button, ActionManager.BtnCallBack>(this.step1Mon2.GetComponent<Button>(),
                        () =>
                        {
                            HideSign();
                        }));

                    RefManager.actionManager.AddAllowBtn(
                        new System.Collections.Generic.KeyValuePair<Button, ActionManager.BtnCallBack>(this.step1Mon3.GetComponent<Button>(),
                        () =>
                        {
                            HideSign();
                        }));
                }), RefManager.lanManager.Text(LanguageJP.Tutorial_1_1_Txt),
                RefManager.lanManager.Text(LanguageJP.Tutorial_1_2_Txt),
                RefManager.lanManager.Text(LanguageJP.Tutorial_1_3_Txt));
            }
            else if(!this.step1Go&& RefManager.battleManager.heroes.targetBeenClick)
            {
                // The fight waits until the hero reports a clicked target. Until then HeroesLogic
                // is not called from this step.
                step1Go = true;
            }
            else if (step1Go)
            {
                //跳转下一步
                if (step1Mon1.MonStatus == VallevelCommon.statusEnum.Deathing && step1Mon2.MonStatus == VallevelCommon.statusEnum.Deathing && step1Mon3.MonStatus == VallevelCommon.statusEnum.Deathing)
                    RefManager.player.tutorialStep++;
                else
                    RefManager.battleManager.HeroesLogic();
            }
        }

        private void Step2()
        {
            // The flag stops the text from being shown again on each call. The step then waits for
            // its skip callback, which does the increment.
            if (!step2Go)
            {
                this.ShowText(new TutorialText.SkipCallback(() => {
                    //跳转下一步
                    RefManager.player.tutorialStep++;
                }), RefManager.lanManager.Text(LanguageJP.Tutorial_2_1_Txt));
                step2Go = true;
            }
        }

        private void Step3()
        {
            if (!step3Go)
            {
                // Spawns two new row "1" monsters into the Step1 fields, replacing the old
                // references. The Deathing check below runs on every call, including this first
                // one.
                step1Mon1 = RefManager.battleManager.CreateMonster(MasterTableBase<MasterMonster>.instatnce.AllDic["1"], new Vector2(Random.Range(-500, 400), Random.Range(-400, 400)));
                step1Mon2 = RefManager.battleManager.CreateMonster(MasterTableBase<MasterMonster>.instatnce.AllDic["1"], new Vector2(Random.Range(-500, 400), Random.Range(-400, 400)));
                step3Go = true;
            }
            //跳转下一步
            if (step1Mon1.MonStatus == VallevelCommon.statusEnum.Deathing && step1Mon2.MonStatus == VallevelCommon.statusEnum.Deathing)
                RefManager.player.tutorialStep++;
            else
                RefManager.battleManager.HeroesLogic();
        }

        private void Step4()
        {
            // A null bossLogic marks the first call, when the boss is created and the text shown.
            // hasGoStep4 is set only when the text is skipped, so the fight logic below waits
            // until then.
            if (this.bossLogic == null)
            {
                this.bossLogic = RefManager.battleManager.CreateBoss();

                this.ShowText(new TutorialText.SkipCallback(() => {
                    this.hasGoStep4 = true;}),
                RefManager.lanManager.Text(LanguageJP.Tutorial_3_1_Txt),
                RefManager.lanManager.Text(LanguageJP.Tutorial_3_2_Txt));
            }

            if (this.hasGoStep4) {

                // This is set again on every call while the fight runs.
                BattleManager.globalEventRandom = 1000;
                RefManager.battleManager.HeroesLogic();
                // Advancing needs both a dying boss and a positive point total. While both hold,
                // the sign and the result-button allow-list are reapplied on each call, and
                // tapping EventResultContentButton advances the step.
                if (this.bossLogic.MonStatus == VallevelCommon.statusEnum.Deathing && RefManager.player.point > 0)
                {
                    ShowSign(new Vector2(375, -965));

                    RefManager.actionManager.SetAllowBtn(
                   new System.Collections.Generic.KeyValuePair<string, ActionManager.BtnCallBack>(
                       "EventResultContentButton", () =>
                       {
                           HideSign();
                           RefManager.player.tutorialStep++;
                       })
                       );
                }
            }
        }

        private void Step5()
        {
            if (!this.hasGoStep5)
            {
                // After the long text is dismissed, globalEventRandom drops to 1 and a tap chain
                // starts. It runs through the shop page button, Shop_Event_Btn,
                // ShopScrollItem_Tutorial and Item_Yes_Btn, each tap moving the sign and allowing
                // the next control.
                this.ShowText(new TutorialText.SkipCallback(() => {
                    BattleManager.globalEventRandom = 1;

                    ShowSign(new Vector2(160, -800));

                    RefManager.actionManager.SetAllowBtn(
                        new System.Collections.Generic.KeyValuePair<Button, ActionManager.BtnCallBack>(RefManager.footer.shopPageBtn,
                        () =>
                        {
                            HideSign();
                            ShowText(new TutorialText.SkipCallback(() => {

                                ShowSign(new Vector2(160, 590));

                                RefManager.actionManager.SetAllowBtn(
                                    new System.Collections.Generic.KeyValuePair<string, ActionManager.BtnCallBack>("Shop_Event_Btn",
                                    () =>
                                    {

                                        ShowSign(new Vector2(160, 365));

                                        RefManager.actionManager.SetAllowBtn(
                                            new System.Collections.Generic.KeyValuePair<string, ActionManager.BtnCallBack>("ShopScrollItem_Tutorial",
                                            () =>
                                            {

                        ShowSign(new Vector2(-180, -245));

                                                RefManager.actionManager.SetAllowBtn(
                                                    new System.Collections.Generic.KeyValuePair<string, ActionManager.BtnCallBack>("Item_Yes_Btn",
                                                    () =>
                                                    {
                                                        HideSign();
                                                    }));
                                            }));
                                    }));
                                }), RefManager.lanManager.Text(LanguageJP.Tutorial_5_1_Txt));
                        }));
                }),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_4_1_Txt), 
                    RefManager.lanManager.Text(LanguageJP.Tutorial_4_2_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_4_2_1_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_4_3_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_4_4_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_4_5_Txt), RefManager.lanManager.Text(LanguageJP.Tutorial_4_5_1_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_4_6_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_4_7_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_4_8_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_4_9_Txt), RefManager.lanManager.Text(LanguageJP.Tutorial_4_9_1_Txt), RefManager.lanManager.Text(LanguageJP.Tutorial_4_9_2_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_4_10_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_4_11_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_4_12_Txt), RefManager.lanManager.Text(LanguageJP.Tutorial_4_12_1_Txt), RefManager.lanManager.Text(LanguageJP.Tutorial_4_12_2_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_4_13_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_4_14_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_4_15_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_4_16_Txt));
                this.hasGoStep5 = true;
            }
            // Completion is polled rather than tied to the tap chain: any unlocked event ends the
            // step. This is checked on every call, including the setup call.
            if(RefManager.player.unlockEvent.Count > 0)
            {
                RefManager.player.tutorialStep++;
            }
        }

        private void Step6()
        {
            if (!hasGoStep6)
            {
                hasGoStep6 = true;
                // Event randomness is set to 0 at setup, before the text appears.
                BattleManager.globalEventRandom = 0;
                // The chain runs through the ad page button, a text, EventScrollItem, Item_Yes_Btn
                // and then EventResultContentButton. That last callback fills the player's exp to
                // expMax and refreshes the header.
                ShowText(new TutorialText.SkipCallback(() => {
                    ShowSign(new Vector2(-140, -795));
                    RefManager.actionManager.SetAllowBtn(
                        new System.Collections.Generic.KeyValuePair<Button, ActionManager.BtnCallBack>(RefManager.footer.adPageBtn,
                        () =>
                        {
                            HideSign();
                            ShowText(new TutorialText.SkipCallback(() => {

                                ShowSign(new Vector2(220, 390));
                                RefManager.actionManager.SetAllowBtn(
                                new System.Collections.Generic.KeyValuePair<string, ActionManager.BtnCallBack>("EventScrollItem",
                                () =>
                                {

                                    ShowSign(new Vector2(-180, -530));

                                    RefManager.actionManager.SetAllowBtn(
                                        new System.Collections.Generic.KeyValuePair<string, ActionManager.BtnCallBack>("Item_Yes_Btn",
                                        () =>
                                        {
                                            ShowSign(new Vector2(350, -940));

                                            RefManager.actionManager.SetAllowBtn(
                       new System.Collections.Generic.KeyValuePair<string, ActionManager.BtnCallBack>(
                           "EventResultContentButton", () =>
                           {
                               RefManager.player.exp = RefManager.player.expMax;
                               RefManager.header.InitData();
                               HideSign();

                           })
                           );
                                }));
                                }));
                            }), RefManager.lanManager.Text(LanguageJP.Tutorial_7_1_Txt));
                        }));
                }), RefManager.lanManager.Text(LanguageJP.Tutorial_6_1_Txt));
            }

            // The step ends as soon as exp equals expMax, which the final tap above sets. Reaching
            // that value any other way ends it too.
            if(RefManager.player.exp == RefManager.player.expMax)
                RefManager.player.tutorialStep++;
        }

        private void Step7()
        {
            if (!hasGoStep7)
            {
                hasGoStep7 = true;
                // The chain runs through the shop page button, Shop_Item_Btn,
                // ShopScrollItem_Tutorial and Item_Yes_Btn. The last tap only hides the sign.
                ShowText(new TutorialText.SkipCallback(() =>
                {
                    ShowSign(new Vector2(160, -800));
                    RefManager.actionManager.SetAllowBtn(
                        new System.Collections.Generic.KeyValuePair<Button, ActionManager.BtnCallBack>(RefManager.footer.shopPageBtn,
                        () => {

                            ShowSign(new Vector2(-180, 590));
                            RefManager.actionManager.SetAllowBtn(
                new System.Collections.Generic.KeyValuePair<string, ActionManager.BtnCallBack>("Shop_Item_Btn",
                () =>
                {
                    ShowSign(new Vector2(185, 120));
                    RefManager.actionManager.SetAllowBtn(
                        new System.Collections.Generic.KeyValuePair<string, ActionManager.BtnCallBack>("ShopScrollItem_Tutorial",
                        () =>
                        {
                            ShowSign(new Vector2(-145, -230));

                            RefManager.actionManager.SetAllowBtn(
                                new System.Collections.Generic.KeyValuePair<string, ActionManager.BtnCallBack>("Item_Yes_Btn",
                                () =>
                                {
                                    HideSign();
                                }));
                        }));
                }));
                        }));
                }),
                RefManager.lanManager.Text(LanguageJP.Tutorial_8_1_Txt),
                RefManager.lanManager.Text(LanguageJP.Tutorial_8_2_Txt),
                RefManager.lanManager.Text(LanguageJP.Tutorial_8_3_Txt));
            }

            // As in Step5, completion is polled on each call: any unlocked item ends the step.
            if(RefManager.player.unlockItem.Count > 0)
                RefManager.player.tutorialStep++;
        }

        private void Step8()
        {
            if (!step8Go)
            {
                // Spawns one item from GetItem with x in -400..399 and y in 600..699, then points
                // at the home button. Tapping that button shows the text whose skip callback
                // starts the item phase.
                this.item = RefManager.battleManager.CreateItem(RefManager.battleManager.GetItem(), new Vector2(Random.Range(-400, 400), Random.Range(600, 700)));
                ShowSign(new Vector2(-475, -785));
                RefManager.actionManager.SetAllowBtn(
                       new System.Collections.Generic.KeyValuePair<Button, ActionManager.BtnCallBack>(RefManager.footer.homePageBtn,
                       () => {
                           HideSign();

                           ShowText(new TutorialText.SkipCallback(() =>
                           {
                               itemTapOver = 1;
                               // Item randomness is lowered for this phase and set back to 1 when
                               // the step ends.
                               BattleManager.globalItemRandom = 0.02f;

                               // Only the "Item/023Branch" control is allowed. Tapping it sets
                               // itemTapOver to 2, which stops the sign from following the item.
                               RefManager.actionManager.SetAllowBtn(
                                       new System.Collections.Generic.KeyValuePair<string, ActionManager.BtnCallBack>(
                                           "Item/023Branch",
                       () =>
                       {
                           HideSign();
                           itemTapOver = 2;
                       }));
                           }), RefManager.lanManager.Text(LanguageJP.Tutorial_9_1_Txt));
                       }));
                step8Go = true;
            }

            // This is polled on every call. While HeroeUp is false, the item logic runs; once it
            // is true, the sign and result-button allow-list are reapplied on each call while it
            // stays true.
            if (RefManager.battleManager.HeroeUp())
            {
                ShowSign(new Vector2(375, -965));
                RefManager.actionManager.SetAllowBtn(
                   new System.Collections.Generic.KeyValuePair<string, ActionManager.BtnCallBack>(
                       "EventResultContentButton",
                       () => {
        HideSign();
        ShowText(new TutorialText.SkipCallback(() =>
        {
            // This hands off out of the tutorial phase. It clears the allow-list, sets event and
            // item randomness back to 1, advances the step, resets the battle start time to now,
            // grants 500 points, shows a popup and starts the battle.
            RefManager.actionManager.ClearAllowBtn();
            BattleManager.globalItemRandom = 1;
            BattleManager.globalEventRandom = 1;
            RefManager.player.tutorialStep++;

            RefManager.battleManager.startVallevelTime = System.DateTime.Now;
            RefManager.player.AddPoint(500);
            RefManager.pageManager.PushPopupPage(string.Empty, RefManager.lanManager.Text(LanguageJP.Tutorial_15_1_Txt), null, "OK");
            RefManager.battleManager.StartBattle();
        }), RefManager.lanManager.Text(LanguageJP.Tutorial_10_1_Txt), RefManager.lanManager.Text(LanguageJP.Tutorial_10_2_Txt), 
                    RefManager.lanManager.Text(LanguageJP.Tutorial_11_1_Txt));

    })
               );
            }
            else
            {
                RefManager.battleManager.ItemLogic();
                // The sign tracks the item's current anchored position only between the text being
                // dismissed and the item being tapped.
                if(itemTapOver == 1 && this.item != null)
                {
                    ShowSign(this.item.GetComponent<RectTransform>().anchoredPosition);
                }
            }
        }

        public void Step9()
        {
            if (!step9Go)
            {
                step9Go = true;
                // The page is checked only once. Off the home page the step advances on this call;
                // on it, the step waits for a tap on the shop button.
                if (!RefManager.footer.isOnHomePage)
                    RefManager.player.tutorialStep++;
                else
                {
                    ShowSign(new Vector2(160, -800));
                    RefManager.actionManager.SetAllowBtn(
                        new System.Collections.Generic.KeyValuePair<Button, ActionManager.BtnCallBack>(RefManager.footer.shopPageBtn,
                        () => {
                            RefManager.player.tutorialStep++;
                        }));
                }
            }
        }

        public void Step10()
        {
            if (!step10Go)
            {
                step10Go = true;

                // Opens the shop page only when it is not already showing.
                if(!RefManager.footer.isOnShopPage)
                    RefManager.footer.shopPageBtnOnClick();
                //防止点击按钮导致关闭tutorial
                RefManager.actionManager.SetAllowBtn(
                        new System.Collections.Generic.KeyValuePair<Button, ActionManager.BtnCallBack>(RefManager.footer.shopPageBtn, null));

                // After the text, the chain runs through elix and then Item_Yes_Btn. Item_Yes_Btn
                // shows one more text and hides the sign right away. Dismissing that text advances
                // the step, clears the allow-list and shows the preview.
                ShowText(new TutorialText.SkipCallback(() =>
                {
                    ShowSign(new Vector2(220,370));
                    RefManager.actionManager.SetAllowBtn(

                        new System.Collections.Generic.KeyValuePair<string, ActionManager.BtnCallBack>("elix",

                        () => {
                            ShowSign(new Vector2(-211, -240));

                            RefManager.actionManager.SetAllowBtn(
                                new System.Collections.Generic.KeyValuePair<string, ActionManager.BtnCallBack>("Item_Yes_Btn",
                                () =>
                                {
                                    ShowText(new TutorialText.SkipCallback(() =>
                                    {
                                        RefManager.player.tutorialStep++;
                                        RefManager.actionManager.ClearAllowBtn();

                                        RefManager.battleManager.ShowPreview(RefManager.lanManager.Text(LanguageJP.Popup_Preview_Tutorial_Desc_Txt));
                                    }), RefManager.lanManager.Text(LanguageJP.Tutorial_14_2_Txt));
                                    HideSign();
                                }));
                        }));
                }),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_12_1_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_12_2_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_12_3_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_12_4_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_12_5_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_12_6_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_12_7_Txt),
                    RefManager.lanManager.Text(LanguageJP.Tutorial_14_1_Txt)
                    );

            }
        }

        public void ShowText(TutorialText.SkipCallback callback, params string[] text)
        {
            // A single TutorialText is created lazily and reused. Each call passes the new
            // callback and strings to its InitData.
            if (this.tutorialText == null)
                tutorialText = TutorialText.Create();
            tutorialText.InitData(callback, text);
        }

        private void ShowSign(Vector2 vec)
        {
            // Lazily creates the single sign and moves it to vec. The same object serves every
            // step.
            if(this.tutorialSign == null)
                this.tutorialSign = TutorialSign.Create();
            this.tutorialSign.InitData(vec);
        }

        private void HideSign()
        {
            // This only hides the sign and never destroys it, so the next ShowSign reuses it. It
            // does nothing when no sign has been created yet.
            if(this.tutorialSign!=null)
                this.tutorialSign.Hide();

        }
    }
}
