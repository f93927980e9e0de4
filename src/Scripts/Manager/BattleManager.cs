/*
 * Runs the idle battle scene. While battle is on and the tutorial allows it, each frame drives
 * hero targeting, timed monster spawns from a weighted table, item drops, a boss once 60 seconds
 * pass with none present, the speed-up countdown and a shop warning check. Monsters, the boss and
 * items are Button objects parented under one battle object, and StartBattle must create that
 * object before anything spawns. _currentVallevels is the shared target queue: touches and
 * CreateBoss insert at index 0, and HeroesLogic attacks from the front. Boss outcomes come from
 * static roll methods scaled by globalEventRandom, and BGBossCalc replays time away in 15-minute
 * blocks.
 */
using UnityEngine;
using Scripts.Home;
using System.Collections.Generic;
using System;
using System.Linq;
using Scripts.Home.PopContent;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Scripts.Manager
{
    /// <summary>
    /// Awake registers this instance as RefManager.battleManager, and several methods reach it back
    /// through that reference.
    /// </summary>
    public class BattleManager : MonoBehaviour
    {
        public delegate void BattleActionCallback(VallevelCommon vallevel);

        /// <summary>
        /// Runs once when a speed-up ends; AddSpeedUp stores it and SpeedUpLogic clears it after
        /// calling it.
        /// </summary>
        public delegate void SpeedUpOverCallback();

        public enum BattleUpdateLogic
        {
            Monster,
            Boss,
            Item
        }

        /// <summary>
        /// Parent of every spawned hero, monster, boss and item, created once by StartBattle. Show
        /// and Hide move it off-screen instead of deactivating it.
        /// </summary>
        private GameObject _battleObj;

        /// <summary>
        /// Gates all per-frame battle logic in Update; StartBattle sets it and PauseBattle clears
        /// it.
        /// </summary>
        private bool _battleState;

        /// <summary>
        /// Wall-clock start of the current spawn interval, so spawning counts real elapsed time
        /// rather than frame time. It is reset on each spawn batch, on StartBattle and on resume
        /// from pause.
        /// </summary>
        private DateTime _startVallevelTime;

        /// <summary>
        /// Seconds since the last item roll, summed from Time.deltaTime and reset to 0 on each
        /// roll.
        /// </summary>
        private float _startItemTime;

        private Heroes _heroes;

        /// <summary>
        /// Live target queue. Index 0 is the first candidate the hero considers, which is why
        /// touched monsters and a new boss are inserted there.
        /// </summary>
        private List<VallevelCommon> _currentVallevels = new List<VallevelCommon>();

        private List<BattleUpdateLogic> battleUpdates = new List<BattleUpdateLogic>();

        /// <summary>
        /// Sum of all monster weights. Zero means the table is not built, so VallevelLogic rebuilds
        /// it.
        /// </summary>
        private int _vallevelProAmount;

        /// <summary>
        /// Monster ID mapped to its cumulative weight bound. Example: weights 3 and 5 give bounds 3
        /// and 8.
        /// </summary>
        private Dictionary<string, int> _vallevelPro = new Dictionary<string, int>();

        private int _itemProAmount;

        /// <summary>
        /// Same cumulative scheme as the monster table, for unlocked items the current hero can
        /// access; an empty table makes GetItem rebuild it.
        /// </summary>
        private Dictionary<string, int> _itemPro = new Dictionary<string, int>();

        /// <summary>
        /// Items on screen. ItemLogic stops dropping once it holds 6, and each item's touch
        /// callback removes it.
        /// </summary>
        public List<ItemLogic> items = new List<ItemLogic>();

        /// <summary>
        /// Seconds since the last boss appeared. It keeps counting while a boss is alive, so a
        /// fight longer than 60 seconds makes the next boss spawn on the first frame after this one
        /// dies.
        /// </summary>
        private float bossTimeLog;
        /// <summary>
        /// Non-null while a boss is present. This blocks monster spawning and new bosses, and it
        /// makes the hero target the boss.
        /// </summary>
        public BossLogic hasBoss;

        /// <summary>
        /// Multiplier on the 0 to 999 event roll. 1 is the normal roll. 0 forces the roll to 0, so
        /// the event is won whenever Pro is at least 0. 1000 loses on every roll above 0 while Pro
        /// is below 1000. Callers set it back to 1 after each event.
        /// </summary>
        public static int globalEventRandom = 1;

        /// <summary>
        /// Seconds between item drop rolls.
        /// </summary>
        public static float globalItemRandom = 1f;

        /// <summary>
        /// Unlocked event ID mapped to a cumulative bound on a 0 to 1000 scale, built by
        /// InitFGBossLogic and read by GetFGBossLogicEvent.
        /// </summary>
        private Dictionary<string, float> fgBossLogic = new Dictionary<string, float>();

        /// <summary>
        /// Set to 20 during a speed-up and back to 1 when SpeedUpLogic ends it.
        /// </summary>
        public float speedUpHero = 1f;

        /// <summary>
        /// Divides the monster spawn interval. 1 is normal speed. Awake sets it, so it is never 0
        /// when VallevelLogic divides by it.
        /// </summary>
        public float speedUpVallevel;

        /// <summary>
        /// Seconds of speed-up remaining; 0 means no speed-up is running.
        /// </summary>
        public float speedUpTime;

        private SpeedUpOverCallback _speedUpOverCallback;

        /// <summary>
        /// Seconds since the last footer check; FooterCheckLogic acts every 3 seconds.
        /// </summary>
        private float footerCheckTime;

        /// <summary>
        /// Bottom ad banner. Its bottom margin doubles as the record of which banner size is
        /// showing.
        /// </summary>
        public ZucksAdStartShowRelativeBanner banner;

        /// <summary>
        /// Created on the first ShowPopupBanner call; while it is null, PopupBannerLogic does
        /// nothing.
        /// </summary>
        private ZucksAdNetworkInterstitial interstitial;

        /// <summary>
        /// Pending interstitial callback. It is called once when the ad reports status 1, then
        /// cleared.
        /// </summary>
        private InterstitialCallback interstitialCallback;

        public DateTime startVallevelTime
        {
            get
            {
                return this._startVallevelTime;
            }
            set
            {
                this._startVallevelTime = value;
            }
        }

        public Heroes heroes
        {
            get
            {
                return this._heroes;
            }
            set
            {
                this._heroes = value;
            }
        }

        public void StartBattle()
        {
            this._battleState = true;
            // Restarting the spawn timer keeps time spent paused from counting toward the next
            // monster batch.
            this._startVallevelTime = DateTime.Now;
            AnimCommon.StartAnim();
            if (this._battleObj == null)
            {
                // The battle object is created only on the first call; later calls just resume the
                // gated logic.
                this._battleObj = RefManager.resourceManager.CreateGameObject("battleObject", true);
                this._battleObj.transform.SetParent(RefManager.body.transform, false);
                // As the first sibling under body, the battle draws behind the other UI under
                // body.
                this._battleObj.transform.SetAsFirstSibling();

                this.Show();
            }
        }

        public void PauseBattle()
        {
            // Only the gated logic in Update stops; PopupBannerLogic keeps polling.
            this._battleState = false;
            AnimCommon.StopAnim();
        }

        private void Awake()
        {
            // Registering in Awake makes the instance reachable through RefManager before any
            // Start runs.
            RefManager.battleManager = this;

            this.speedUpHero = 1f;
            this.speedUpVallevel = 1f;
        }
        public void Show()
        {
            if (_battleObj == null)
            {
                return;
            }
            // Moving the object rather than deactivating it keeps its children active while
            // hidden. The x position is the only flag: 0 means shown and 2000 means hidden.
            if (_battleObj.transform.localPosition.x != 0)
            {
                _battleObj.transform.localPosition = new Vector2(0, 0);
            }
        }
        public void Hide()
        {
            if (_battleObj == null)
            {
                return;
            }
            if (_battleObj.transform.localPosition.x == 0)
            {
                _battleObj.transform.localPosition = new Vector2(2000, 0);
            }
        }
        public bool isHide()
        {
            // Any x other than 0 counts as hidden.
            return !(_battleObj.transform.localPosition.x == 0);
        }
        private void Start()
        {

        }

        private void Update()
        {
            // Battle logic waits on both the battle flag and TutorialLogic's result, but banner
            // polling below runs regardless.
            if (this._battleState && RefManager.tutorialManager.TutorialLogic())
            {
                this.HeroesLogic();
                this.VallevelLogic();
                this.ItemLogic();
                this.BossLogic();
                this.SpeedUpLogic();
                this.FooterCheckLogic();
            }

            this.PopupBannerLogic();
        }

        private void InitMonsterPro()
        {
            // The table is rebuilt from the current hero's monster list and weights, which are
            // paired by index; a repeated monster ID makes Add throw.
            this._vallevelPro.Clear();
            this._vallevelProAmount = 0;
            List<string> monster = this.heroeData.AccessMonster();
            List<int> monsterPro = this.heroeData.AccessMonsterPro();
            for (int i = 0; i < monster.Count; i++)
            {
                this._vallevelProAmount += monsterPro[i];
                // Each entry stores the running total, not its own weight, so its value marks the
                // top of its range.
                this._vallevelPro.Add(monster[i], this._vallevelProAmount);
            }
        }

        private MasterMonster GetProMonster()
        {
            // Range with int arguments excludes the upper bound, so the roll runs from 0 to the
            // total inclusive.
            int randomMonsterPro = UnityEngine.Random.Range(0, this._vallevelProAmount + 1);
            int proMonsterTmp = int.MaxValue;
            string proMonsterID = string.Empty;
            foreach (KeyValuePair<string, int> kvp in this._vallevelPro)
            {
                // Keeps the smallest bound at or above the roll. Example: bounds 3 and 8 with roll
                // 4: 4 - 3 = 1 is skipped, and 4 - 8 = -4 is chosen. Rolls 0 to 3 pick the first
                // entry and 4 to 8 the second. A zero weight repeats the previous bound, and the
                // strict less-than keeps the earlier entry on a tie.
                int tmp = randomMonsterPro - kvp.Value;
                if (tmp <= 0 && Math.Abs(tmp) < proMonsterTmp)
                {
                    proMonsterTmp = Math.Abs(tmp);
                    proMonsterID = kvp.Key;
                }
            }
            return MasterTableBase<MasterMonster>.instatnce.AllDic[proMonsterID];
        }

        private void VallevelLogic()
        {
            if (this._vallevelProAmount == 0)
            {
                this.InitMonsterPro();
            }

            // While a boss is present the timer is not reset, so this value grows. The first batch
            // after the boss can then spawn up to MonsterMaxCount monsters at once.
            double diffTime = (DateTime.Now - this._startVallevelTime).TotalMilliseconds;

            // The interval in ms is MonUpTime / speedUpVallevel. Example: 2000 / 5 = 400 ms, so
            // 1000 ms elapsed spawns 2 monsters.
            if (diffTime > heroeData.MonUpTime / this.speedUpVallevel && this.hasBoss == null)
            {
                // The timer restarts at now, so any fraction of an interval left over is dropped.
                this._startVallevelTime = DateTime.Now;
                for (int i = 0; i < (int)(diffTime / (heroeData.MonUpTime / this.speedUpVallevel)); i++)
                {
                    // The cap is checked before each spawn, so a long gap yields at most enough
                    // monsters to fill the queue.
                    if (this._currentVallevels.Count < heroeData.MonsterMaxCount)
                    {
                        // Spawn points span x -500 to 399 and y -400 to 399 in the battle object's
                        // space.
                        this.CreateMonster(this.GetProMonster(), new Vector2(UnityEngine.Random.Range(-500, 400), UnityEngine.Random.Range(-400, 400)));
                    }
                }
            }
        }

        public VallevelCommon CreateMonster(MasterMonster monster, Vector2 vec)
        {
            // The touch callback moves the touched monster to index 0, so HeroesLogic scans it
            // first. Nothing moves while the hero's target is a boss.
            VallevelCommon currentVallevel = RefManager.battleManager.CreateVallevel<VallevelCommon>(ResourceManager.GetMonsterIcon(monster.Icon, false), vec, Vector2.zero, (VallevelCommon mo) =>
            {
                if (this._heroes._vallevelTarget is BossLogic)
                {
                    return;
                }
                this._currentVallevels.Remove(mo);
                this._currentVallevels.Insert(0, mo);
                this._heroes.StandbyImme();
            }, int.Parse(monster.ID), monster);
            if (!this._currentVallevels.Contains(currentVallevel))
            {
                this._currentVallevels.Add(currentVallevel);
            }
            // Monsters go to the first sibling slot, so they draw beneath the hero, which is kept
            // last.
            currentVallevel.transform.SetAsFirstSibling();

            return currentVallevel;
        }

        /// <summary>
        /// The getter reads the player's hero data. The setter stores nothing and only plays the
        /// assigned hero's BGM, so assigning it changes the music only.
        /// </summary>
        public MasterHeroe heroeData
        {
            get
            {
                return RefManager.player.heroData;
            }

            set
            {
                RefManager.audioManager.PlayBGMAudio(value.BGM);
            }
        }

        public void HeroesLogic()
        {
            // Called every frame; CreateHero does nothing once the hero exists.
            this.CreateHero(RefManager.player.heroID.ToString(), new Vector2(300, 0));

            //Heroes logic.
            if (this._heroes.MonStatus == VallevelCommon.statusEnum.Normal || this._heroes.MonStatus == VallevelCommon.statusEnum.StandBy)
            {
                // Targeting runs only while the hero is in Normal or StandBy status.
                if (this._currentVallevels.Count > 0)
                {
                    // The first Normal monster wins; if none is Normal, index 0 is kept, so
                    // targetTmp is null only when that entry is null.
                    VallevelCommon targetTmp = this._currentVallevels[0];
                    foreach (VallevelCommon mon in this._currentVallevels)
                    {
                        if (mon.MonStatus == VallevelCommon.statusEnum.Normal)
                        {
                            targetTmp = mon;
                            break;
                        }
                    }
                    if (targetTmp == null)
                    {
                        this._heroes.Moving(new Vector2(UnityEngine.Random.Range(-500, -100), UnityEngine.Random.Range(-500, 500)), null);
                        return;
                    }
                    // A live boss overrides the monster pick.
                    if (this.hasBoss != null)
                        targetTmp = this.hasBoss;
                    if (targetTmp is BossLogic)
                    {                        
                        this._heroes.Moving(targetTmp.gameObject, (VallevelCommon vallevel_m) =>
                        {
                            this._heroes.Attack(targetTmp, 1, (VallevelCommon vallevel_a) =>
                            {
                                // With IsClickOver true, the multiplier is 0 for this one event,
                                // so the fight is won whenever Pro is at least 0. The multiplier
                                // is then restored to 1.
                                if ((targetTmp as BossLogic).IsClickOver)
                                {
                                    BattleManager.globalEventRandom = 0;
                                    // Off the home page the result is recorded without a popup; on
                                    // the home page the result popup is shown.
                                    if (!RefManager.footer.isOnHomePage)
                                    {
                                        TriggerEventNoPopup(targetTmp.masterData as MasterEvent);
                                    }
                                    else
                                    {
                                        TriggerEvent(targetTmp.masterData as MasterEvent);
                                    }
                                    BattleManager.globalEventRandom = 1;
                                }
                                else if (!RefManager.footer.isOnHomePage)
                                {
                                    TriggerEventNoPopup(targetTmp.masterData as MasterEvent);
                                }
                                else
                                {
                                    TriggerEvent(targetTmp.masterData as MasterEvent);
                                }

                                // UpdateTapCount receives the boss's click count. A positive
                                // result shows a popup and starts a 30-second recorded speed-up,
                                // and a share prompt appears when that speed-up ends.
                                int tapCount = RefManager.player.UpdateTapCount((targetTmp as BossLogic).beenClickedCount);
                                if (tapCount > 0)
                                {
                                    RefManager.pageManager.PushPopupPage(string.Empty, string.Format(RefManager.lanManager.Text(LanguageJP.Popup_TapCountUp_Desc_Txt), tapCount), () => { }, "OK");
                                    this.AddSpeedUp(30, true, delegate () {
                                        RefManager.pageManager.PushPopupPage(string.Empty, RefManager.lanManager.Text(LanguageJP.Popup_TapCountUp_Twitter_Txt), () =>
                                        {
                                            var popupContent = RefManager.resourceManager.LoadPrefab<TwitterPopupContent>("PopupContents/TwitterPopupContent");
                                            popupContent.InitData("Other/playstore-icon", string.Format(RefManager.lanManager.Text(LanguageJP.Popup_Twitter_TapCountUp_DefStr_Txt), tapCount), null, null);
                                            RefManager.pageManager.PushPopupPage(popupContent.gameObject);
                                        }
                                        , null, RefManager.lanManager.Text(LanguageJP.Common_Yes_Txt), RefManager.lanManager.Text(LanguageJP.Common_No_Txt));
                                    });
                                }

                                // Restores background 1 after CreateBoss switched to background 0.
                                RefManager.body.ChangeBG(1);

                                targetTmp.Death();
                                this._currentVallevels.Remove(targetTmp);
                                // Clearing hasBoss lets monster spawning and the boss timer
                                // resume.
                                hasBoss = null;

                                return true;
                            });
                            return true;
                        });
                    }
                    else
                    {
                        this._heroes.Moving(targetTmp.gameObject, (VallevelCommon vallevel_m) =>
                        {
                            this._heroes.Attack(targetTmp, 1, (VallevelCommon vallevel_a) =>
                            {
                                targetTmp.Death();
                                this._currentVallevels.Remove(targetTmp);
                                // Only normal monsters grant experience here. acdBoss counts kills
                                // since the last boss, and CreateBoss resets it to 0.
                                this.AddExp((targetTmp.masterData as MasterMonster).Exp);
                                RefManager.player.acdBoss++;

                                return true;
                            });
                            return true;
                        });
                    }
                }
                else
                {
                    this._heroes.Standby();
                }
            }
        }

        public void CreateHero(string heroID, Vector2 vec)
        {
            if (this._heroes == null)
            {
                // This assignment only plays the hero's BGM; the data used below comes from the
                // getter.
                heroeData = MasterTableBase<MasterHeroe>.instatnce.AllDic[heroID];
                this._heroes = RefManager.battleManager.CreateVallevel<Heroes>(ResourceManager.GetHeroIcon(heroeData.ID), vec, new Vector2(700, 700), null, int.MaxValue, null);
                this._heroes.gameObject.name = "Hero";
                // As the last sibling, the hero draws above monsters, which are moved to the first
                // sibling slot.
                this._heroes.transform.SetAsLastSibling();
                RefManager.player.InitBloodline();
            }
        }

        public void InitItemPro()
        {
            this._itemPro.Clear();
            this._itemProAmount = 0;
            // Only unlocked items the current hero can access enter the table, each storing the
            // running total as its bound.
            List<string> currentAccessItem = RefManager.player.GetCurAccessItem();
            foreach (string item in RefManager.player.unlockItem)
            {
                if (currentAccessItem.Contains(item))
                {
                    this._itemProAmount += MasterTableBase<MasterItem>.instatnce.AllDic[item].Pro;
                    _itemPro.Add(item, this._itemProAmount);
                }
            }
        }

        public void ItemLogic()
        {
            // Drops stop when there are no unlocked items, at max level, or at 6 items on screen,
            // since the check still allows adding at 5.
            if (RefManager.player.unlockItem.Count > 0 && this.items.Count <= 5 && !RefManager.player.IsMaxLevel())
            {
                this._startItemTime += Time.deltaTime;
                // Each roll, made once per globalItemRandom seconds, has about a 10 percent chance
                // of a drop: a value above 90 out of 0 to 100.
                if (this._startItemTime > BattleManager.globalItemRandom)
                {
                    this._startItemTime = 0f;
                    if (UnityEngine.Random.Range(0f, 100f) > 90f)
                    {
                        MasterItem getItem = this.GetItem();
                        // Null means no item is accessible, so nothing drops.
                        if (getItem == null)
                        {
                            return;
                        }
                        this.items.Add(this.CreateItem(this.GetItem(), new Vector2(UnityEngine.Random.Range(-400, 400), UnityEngine.Random.Range(600, 700))));
                    }
                }
            }
        }

        public MasterItem GetItem()
        {
            // An empty table is rebuilt once; if it is still empty, no item qualifies and null is
            // returned.
            if (this._itemPro.Count == 0)
            {
                this.InitItemPro();
            }
            if (this._itemPro.Count == 0)
            {
                return null;
            }
            // Uses the same smallest-bound-at-or-above-the-roll pick as GetProMonster.
            int randomItemPro = UnityEngine.Random.Range(0, this._itemProAmount + 1);
            int proItemTmp = int.MaxValue;
            string proItemID = string.Empty;
            foreach (KeyValuePair<string, int> kvp in this._itemPro)
            {
                int tmp = randomItemPro - kvp.Value;
                if (tmp <= 0 && Math.Abs(tmp) < proItemTmp)
                {
                    proItemTmp = Math.Abs(tmp);
                    proItemID = kvp.Key;
                }
            }
            return MasterTableBase<MasterItem>.instatnce.AllDic[proItemID];
        }

        public ItemLogic CreateItem(MasterItem itemData, Vector2 vec)
        {
            // The touch callback plays the drop sound, gives the item to the player and removes it
            // from items, which frees room under the 6-item cap.
            return this.CreateItem<ItemLogic>(ResourceManager.GetItemIcon(itemData.Icon, false), vec, itemData, 8 + int.Parse(itemData.ID), (ItemLogic il) =>
            {
                RefManager.audioManager.PlaySEAudio(AudioManager.itemDropSE, false);
                RefManager.player.CatchItem(itemData.ID);
                this.items.Remove(il);
            });
        }

        /// <summary>
        /// Scales the boss weights so the last bound is 1000. Example: weights 1 and 3 give a
        /// factor of 250 and bounds 250 and 1000. Bounds are rounded, so float sums such as
        /// 999.99994 still end at 1000.
        /// </summary>
        public void InitFGBossLogic()
        {
            // The table is rebuilt from scratch; HeroeUp and BGBossCalc also call this so the
            // table follows the current unlocked events.
            this.fgBossLogic.Clear();
            float proAmount = 0;
            foreach (KeyValuePair<string, MasterFgBoss> kvp in MasterTableBase<MasterFgBoss>.instatnce.AllDic)
            {
                if (RefManager.player.unlockEvent.Contains(kvp.Value.EventID))
                {
                    proAmount += kvp.Value.Pro;
                }
            }
            // With no unlocked events the sum is 0 and this division gives infinity. The next loop
            // then adds nothing, and the fallback below runs.
            proAmount = 1000 / proAmount;
            float nowPro = 0;
            foreach (KeyValuePair<string, MasterFgBoss> kvp in MasterTableBase<MasterFgBoss>.instatnce.AllDic)
            {
                if (RefManager.player.unlockEvent.Contains(kvp.Value.EventID))
                {
                    nowPro += kvp.Value.Pro * proAmount;
                    this.fgBossLogic.Add(kvp.Value.EventID, Mathf.Round(nowPro));
                }
            }
            // The fallback uses the entry keyed "1", whose bound works out to 1000, so that one
            // entry covers every roll.
            if (nowPro == 0)
            {
                proAmount = MasterTableBase<MasterFgBoss>.instatnce.AllDic["1"].Pro;
                proAmount = 1000 / proAmount;
                nowPro = MasterTableBase<MasterFgBoss>.instatnce.AllDic["1"].Pro * proAmount;
                this.fgBossLogic.Add(MasterTableBase<MasterFgBoss>.instatnce.AllDic["1"].EventID, Mathf.Round(nowPro));
            }
        }

        public MasterEvent GetFGBossLogicEvent()
        {
            // Range with int arguments gives 0 to 1000 inclusive, matching the top bound of 1000.
            int randomEventPro = UnityEngine.Random.Range(0, 1001);
            float proEventTmp = float.MinValue;
            string proEventID = string.Empty;

            if (this.fgBossLogic.Count == 0)
            {
                this.InitFGBossLogic();
            }

            // Keeps the first entry in enumeration order whose bound is at least the roll. A later
            // entry replaces it only when the roll equals the kept bound exactly. Example: bounds
            // 250 and 1000 pick the first entry for rolls 0 to 249 and the second for rolls 250 to
            // 1000.
            foreach (KeyValuePair<string, float> kvp in this.fgBossLogic)
            {
                if (kvp.Value >= randomEventPro && randomEventPro >= proEventTmp)
                {
                    proEventTmp = kvp.Value;
                    proEventID = kvp.Key;
                }
            }
            return MasterTableBase<MasterEvent>.instatnce.AllDic[proEventID];
        }

        public void BossLogic()
        {
            if (this.fgBossLogic.Count == 0)
            {
                this.InitFGBossLogic();
            }

            this.bossTimeLog += Time.deltaTime;
            // A boss appears once 60 seconds of frame time have passed with no boss present.
            if (this.bossTimeLog > 60f && this.hasBoss == null)
            {
                this.bossTimeLog = 0f;
                CreateBoss();
            }
        }

        public BossLogic CreateBoss()
        {
            MasterEvent bossEvent = this.GetFGBossLogicEvent();

            // Resets the kill counter that normal monster deaths increment.
            RefManager.player.acdBoss = 0;
            // The boss's touch callback is empty, so touching the boss does not reorder the queue.
            var boss = RefManager.battleManager.CreateVallevel<BossLogic>(
              ResourceManager.GetBossIcon(MasterTableBase<MasterBoss>.instatnce.AllDic[bossEvent.BossID].Icon),
              new Vector2(-300, 0), Vector2.zero, (VallevelCommon mo) =>
            {

            }, System.Int32.MaxValue - 1, bossEvent);

            // Boss music plays only while on the home page.
            if (RefManager.footer.isOnHomePage)
            {
                RefManager.audioManager.PlayBGMAudio(AudioManager.bossBGM);
            }
            // Placed one slot below the hero in sibling order, so it draws just beneath the hero.
            boss.transform.SetSiblingIndex(this._heroes.transform.GetSiblingIndex() - 1);
            // Inserting at index 0 and setting hasBoss makes HeroesLogic target the boss and stops
            // monster spawning.
            this._currentVallevels.Insert(0, boss);
            this._heroes.StandbyImme();

            // Background 0 marks the boss fight; the boss defeat path switches back to 1.
            RefManager.body.ChangeBG(0);

            hasBoss = boss;

            RefManager.footer.InitHomeWarning(true);

            return boss;
        }

        public static void TriggerEvent(MasterEvent eventData)
        {
            // The event is lost when the roll exceeds Pro. Example: Pro 700 wins on rolls 0 to
            // 700, which is 701 of 1000.
            int random = UnityEngine.Random.Range(0, 1000) * BattleManager.globalEventRandom;
            EventResultContent popupContent = RefManager.resourceManager.LoadPrefab<EventResultContent>("PopupContents/EventResultContent");
            // BGM stays muted until the result popup's close callback unmutes it.
            RefManager.audioManager.BGMMute(true);
            if (random > eventData.Pro)
            {
                RefManager.audioManager.PlaySEAudio(AudioManager.diedSE, true);
                // The record holds the event ID, the time, false for a loss, and 2 as its last
                // argument.
                KeyValuePair<string, PlayerDataLogic.BossAppear> appearBoss = new KeyValuePair<string, PlayerDataLogic.BossAppear>(eventData.ID, new PlayerDataLogic.BossAppear(DateTime.Now, false, 2));
                // Death returns the object that replaces RefManager.player, and the appearance
                // record is added to that new object.
                RefManager.player = RefManager.player.Death();
                RefManager.player.appeBoss.Add(appearBoss);
                popupContent.InitData(ResourceManager.GetHeroIcon(RefManager.player.heroData.ID), RefManager.lanManager.Text(LanguageJP.Boss_Result_Lose_Title_Txt), string.Format(RefManager.lanManager.Text(LanguageJP.Boss_Result_Lose_Desc_Txt), RefManager.lanManager.Text(LanguageJP.Boss_Fail_Reason[appearBoss.Value.reason])), false, appearBoss, () =>
                {
                    RefManager.audioManager.BGMMute(false);
                    RefManager.footer.homePageBtnOnClick(true);
                });
            }
            else
            {
                // A win grants the event's experience and points before the result is recorded.
                RefManager.player.AddExp(eventData.GetExp);
                RefManager.player.AddPoint(eventData.GetPt);
                RefManager.audioManager.PlaySEAudio(AudioManager.eventSE, true);
                KeyValuePair<string, PlayerDataLogic.BossAppear> appearBoss = new KeyValuePair<string, PlayerDataLogic.BossAppear>(eventData.ID, new PlayerDataLogic.BossAppear(DateTime.Now, true, 2));
                RefManager.player.appeBoss.Add(appearBoss);
                popupContent.InitData(ResourceManager.GetHeroIcon(RefManager.player.heroData.ID), RefManager.lanManager.Text(LanguageJP.Boss_Result_Win_Title_Txt), RefManager.lanManager.Text(LanguageJP.Boss_Result_Win_Desc_Txt), true, appearBoss, () =>
                {
                    RefManager.audioManager.BGMMute(false);
                    RefManager.footer.homePageBtnOnClick(true);
                });
            }

            RefManager.pageManager.PushPopupPage(popupContent.gameObject);
        }

        public static PlayerDataLogic.BossAppear TriggerEventNoPopup(MasterEvent eventData)
        {
            // Same roll and outcome as TriggerEvent but with no sound, popup or BGM change; the
            // returned record carries the outcome.
            int random = UnityEngine.Random.Range(0, 1000) * BattleManager.globalEventRandom;
            PlayerDataLogic.BossAppear appearBoss = new PlayerDataLogic.BossAppear(DateTime.Now, false, 2);
            if (random > eventData.Pro)
            {
                RefManager.player = RefManager.player.Death();
                appearBoss.isWin = false;
                RefManager.player.appeBoss.Add(new KeyValuePair<string, PlayerDataLogic.BossAppear>(eventData.ID, appearBoss));
            }
            else
            {
                RefManager.player.AddExp(eventData.GetExp);
                RefManager.player.AddPoint(eventData.GetPt);
                appearBoss.isWin = true;
                RefManager.player.appeBoss.Add(new KeyValuePair<string, PlayerDataLogic.BossAppear>(eventData.ID, appearBoss));
            }

            return appearBoss;
        }

        public static PlayerDataLogic.BossAppear TriggerEventNoPopup(MasterEvent eventData, DateTime dt, int triggerType, bool useItem = false, PlayerDataLogic player = null)
        {
            PlayerDataLogic.BossAppear appearBoss;
            // A null player means RefManager.player is used; otherwise the given player object
            // receives the result.
            if (player == null)
            {
                int random = UnityEngine.Random.Range(0, 1000) * BattleManager.globalEventRandom;
                // UseItem is called only when useItem is true. Consuming item "1" sets the roll to
                // int.MinValue, which is never above Pro, so the event is won.
                if (useItem && RefManager.player.UseItem("1", 1))
                {
                    random = int.MinValue;
                }
                // The caller supplies dt and triggerType; BGBossCalc passes each block's time and
                // 1.
                appearBoss = new PlayerDataLogic.BossAppear(dt, false, triggerType);
                if (random > eventData.Pro)
                {
                    RefManager.player = RefManager.player.Death();
                    appearBoss.isWin = false;
                    RefManager.player.appeBoss.Add(new KeyValuePair<string, PlayerDataLogic.BossAppear>(eventData.ID, appearBoss));
                }
                else
                {
                    RefManager.player.AddExp(eventData.GetExp);
                    RefManager.player.AddPoint(eventData.GetPt);
                    appearBoss.isWin = true;
                    RefManager.player.appeBoss.Add(new KeyValuePair<string, PlayerDataLogic.BossAppear>(eventData.ID, appearBoss));
                }
            }
            else
            {
                int random = UnityEngine.Random.Range(0, 1000) * BattleManager.globalEventRandom;
                if (useItem && player.UseItem("1", 1))
                {
                    random = int.MinValue;
                }
                appearBoss = new PlayerDataLogic.BossAppear(dt, false, triggerType);
                if (random > eventData.Pro)
                {
                    // This reassigns only the parameter, so the object Death returns gets the
                    // record while the caller's own reference stays the same.
                    player = player.Death();
                    appearBoss.isWin = false;
                    player.appeBoss.Add(new KeyValuePair<string, PlayerDataLogic.BossAppear>(eventData.ID, appearBoss));
                }
                else
                {
                    player.AddExp(eventData.GetExp);
                    player.AddPoint(eventData.GetPt);
                    appearBoss.isWin = true;
                    player.appeBoss.Add(new KeyValuePair<string, PlayerDataLogic.BossAppear>(eventData.ID, appearBoss));
                }
            }
            return appearBoss;
        }

        private void AddExp(int exp)
        {
            // Experience is scaled by the player's em factor before it is added; a full bar then
            // tries to level up.
            RefManager.player.AddExp(exp * RefManager.player.speedData.em);

            if (RefManager.player.exp >= RefManager.player.expMax)
            {
                this.HeroeUp();
            }
        }

        public bool HeroeUp()
        {
            // When the player cannot level up, nothing changes and false is returned.
            if (RefManager.player.CanLevelUp())
            {
                // The result of LevelUpBefore, taken before LevelUp, decides whether level-up text
                // follows the popup.
                bool needShowLevelUpTxt = RefManager.player.LevelUpBefore();
                RefManager.player.LevelUp();

                // All three weight tables are rebuilt so they match the player state after
                // LevelUp.
                this.InitMonsterPro();
                this.InitFGBossLogic();
                this.InitItemPro();
                RefManager.audioManager.PlaySEAudio(AudioManager.lvUpSE, true);
                this._heroes.ChangeImage(ResourceManager.GetHeroIcon(heroeData.ID), Color.white);
                this._heroes.StandbyImme();
                EventResultContent popupContent = RefManager.resourceManager.LoadPrefab<EventResultContent>("PopupContents/EventResultContent");
                // Battle stays paused while the popup is open, and every close path ends in
                // StartBattle.
                this.PauseBattle();
                popupContent.InitData(ResourceManager.GetHeroIcon(heroeData.ID), RefManager.lanManager.Text(LanguageJP.Popup_Level_Up_Txt), string.Format(RefManager.lanManager.Text(LanguageJP.Popup_Level_Up_Desc_Txt), heroeData.Name), true, RefManager.player.heroData, () =>
                {
                    RefManager.footer.homePageBtnOnClick(true);
                    if (needShowLevelUpTxt)
                    {
                        // Text is keyed by the new hero ID minus 1 as a string, so hero 3 looks up
                        // key "2". With no matching key, the battle restarts at once.
                        if (LanguageJP.Level_Up_Txt.ContainsKey((RefManager.player.heroID - 1).ToString()))
                        {
                            // The home page button is passed to SetAllowBtn for the length of the
                            // text, and ClearAllowBtn runs before the battle restarts.
                            RefManager.actionManager.SetAllowBtn(new KeyValuePair<Button, ActionManager.BtnCallBack>(RefManager.footer.homePageBtn, null));
                            RefManager.tutorialManager.ShowText(() =>
                            {
                                RefManager.actionManager.ClearAllowBtn();
                                this.StartBattle();
                            }, LanguageJP.Level_Up_Txt[(RefManager.player.heroID - 1).ToString()].ToArray());
                            return;
                        }

                    }
                    this.StartBattle();
                });
                RefManager.pageManager.PushPopupPage(popupContent.gameObject);
                return true;
            }
            return false;
        }

        public void AddSpeedUp(int second, bool needRecord = false, SpeedUpOverCallback callback = null)
        {
            // The callback is stored even when no speed-up is granted below, and it replaces any
            // earlier callback.
            if (callback != null)
            {
                this._speedUpOverCallback = callback;
            }
            // With needRecord true, the || stops early, so TwitterSpeedUp is not called.
            if (needRecord || RefManager.player.TwitterSpeedUp())
            {
                // These values are set rather than added, so a new speed-up restarts the timer
                // instead of extending it.
                this.speedUpTime = second;
                this.speedUpHero = 20f;
                this.speedUpVallevel = 5f;
            }
        }

        public void SpeedUpLogic()
        {
            // Counts down by frame time. Once the value drops below 0 it is set to exactly 0, so
            // this block stops running.
            if (this.speedUpTime != 0)
            {
                this.speedUpTime -= Time.deltaTime;
                if (this.speedUpTime < 0)
                {
                    this.speedUpTime = 0;
                    this.speedUpHero = 1;
                    this.speedUpVallevel = 1;
                    if (this._speedUpOverCallback != null)
                    {
                        // The callback is cleared after it runs, so it fires once per speed-up.
                        this._speedUpOverCallback();
                        this._speedUpOverCallback = null;
                    }
                }
            }
        }

        public T CreateVallevel<T>(string spriteName, Vector2 pos, Vector2 size, VallevelCommon.TouchCallback callback, int layer, object monster = null) where T : VallevelCommon
        {
            // This needs the battle object from StartBattle, because each new object is parented
            // under it. The component is added to the created Button's GameObject.
            Button monoObj = RefManager.resourceManager.CreateGameObject<Button>(spriteName, true);
            T monCommon = monoObj.gameObject.AddComponent<T>();
            monCommon.InitData(spriteName, pos, size, monster, monoObj, callback);
            monCommon.transform.SetParent(this._battleObj.transform, false);
            return monCommon;
        }

        public T CreateItem<T>(string spriteName, Vector2 pos, MasterItem itemData, int layer, ItemLogic.TouchCallback callback) where T : ItemLogic
        {
            Button monoObj = RefManager.resourceManager.CreateGameObject<Button>(spriteName, false);
            T itemCommon = monoObj.gameObject.AddComponent<T>();
            itemCommon.InitData(spriteName, pos, itemData, callback);
            itemCommon.transform.SetParent(this._battleObj.transform, false);
            return itemCommon;
        }

        public void FooterCheckLogic()
        {
            // The counter keeps growing while the footer is missing, so the first check after the
            // footer appears runs at once.
            this.footerCheckTime += Time.deltaTime;
            if (RefManager.footer != null && this.footerCheckTime > 3)
            {
                this.footerCheckTime = 0;
                // With a full experience bar, the shop warning turns on if any item this hero can
                // access is neither held nor unlocked. If every such item is owned, the warning is
                // left as it was.
                if (RefManager.player.exp >= RefManager.player.expMax)
                {
                    foreach (var kvp in MasterTableBase<MasterHeroe>.instatnce.AllDic[RefManager.player.heroID.ToString()].AccessItemCounts())
                    {
                        if (!RefManager.player.handleItem.ContainsKey(kvp.Key) && !RefManager.player.unlockItem.Contains(kvp.Key))
                        {
                            RefManager.footer.InitShopWarning(true);
                            return;
                        }
                    }
                }
                else
                {
                    // Below a full bar, the warning is always cleared.
                    RefManager.footer.InitShopWarning(false);
                }
            }
        }

        public float MonsterCalcLogic(float second)
        {
            // Expected experience over the given seconds at normal speed, ignoring the monster
            // cap. Example: 900 seconds with MonUpTime 2000 gives 450 monsters. Exp 10 and 40 with
            // weights 1 and 3 average (10 + 120) / 4 = 32.5, so the result is 14625.
            float monsterCount = second * 1000 / RefManager.player.heroData.MonUpTime;
            List<string> monsterIDs = RefManager.player.heroData.AccessMonster();
            List<int> monsterPros = RefManager.player.heroData.AccessMonsterPro();
            int monsterProAmount = 0;
            foreach (int pro in monsterPros)
            {
                monsterProAmount += pro;
            }
            float monsterExp = 0f;
            for (int i = 0; i < monsterIDs.Count; i++)
            {
                // Each monster's exp is weighted by its share of the weight total, and the float
                // cast keeps the division from truncating.
                monsterExp += (float)(MasterTableBase<MasterMonster>.instatnce.AllDic[monsterIDs[i]].Exp * monsterPros[i]) / monsterProAmount;
            }
            return monsterCount * monsterExp;
        }

        public string BGBossCalc()
        {
            string returnStr = string.Empty;
            RefManager.battleManager.InitFGBossLogic();
            // Time away is measured from gameEndTime. Each full 15 minutes is one block, with
            // monster experience and one boss event.
            double totalMinutes = (DateTime.Now - RefManager.player.gameEndTime).TotalMinutes;
            DateTime dt = RefManager.player.gameEndTime.AddSeconds(1);
            // Example: 50 minutes gives blocks i = 1 to 3, and the 5 minutes left over become 300
            // seconds of experience below.
            for (int i = 1; i <= totalMinutes / 15; i++)
            {
                float expCalc = RefManager.battleManager.MonsterCalcLogic(900f);
                // AddExp returns leftover experience. The loop keeps levelling up and adding the
                // rest until nothing is left or no level-up is possible.
                while (expCalc > 0f)
                {
                    expCalc = RefManager.player.AddExp(expCalc);
                    if (RefManager.player.CanLevelUp())
                    {
                        RefManager.player.LevelUp();
                    }
                    else
                    {
                        expCalc = 0f;
                    }
                }
                MasterEvent appearEvent = RefManager.battleManager.GetFGBossLogicEvent();
                // Queued outcomes in futureBossPro override the roll: true sets the multiplier to
                // 0 for a win, false sets it to 1000. The front entry is consumed.
                if (RefManager.player.futureBossPro.Count > 0)
                {
                    if (RefManager.player.futureBossPro[0])
                    {
                        BattleManager.globalEventRandom = 0;
                    }
                    else
                    {
                        BattleManager.globalEventRandom = 1000;
                    }
                    RefManager.player.futureBossPro.RemoveAt(0);
                }
                // Item "1" is spent, if available, to force a win. Each event is stamped 15
                // minutes after the previous one, starting one second after gameEndTime.
                PlayerDataLogic.BossAppear appearBoss = BattleManager.TriggerEventNoPopup(appearEvent, dt.AddMinutes(15 * i), 1, true);
                BattleManager.globalEventRandom = 1;
                // Only the first two blocks are written into the summary text.
                if (i < 3)
                {
                    if (appearBoss.isWin)
                    {
                        returnStr += string.Format(RefManager.lanManager.Text(LanguageJP.Popup_Boss_Appeared_Win_Txt), appearBoss.appeTime.Month, appearBoss.appeTime.Day, appearBoss.appeTime.Hour,
                            MasterTableBase<MasterBoss>.instatnce.AllDic[appearEvent.BossID].Name, appearEvent.GetExp);
                    }
                    else
                    {
                        returnStr += string.Format(RefManager.lanManager.Text(LanguageJP.Popup_Boss_Appeared_Lose_Txt), appearBoss.appeTime.Month, appearBoss.appeTime.Day, appearBoss.appeTime.Hour,
                            MasterTableBase<MasterBoss>.instatnce.AllDic[appearEvent.BossID].Name);
                    }
                }
            }

            // The remainder adds experience without a level-up check.
            RefManager.player.AddExp(RefManager.battleManager.MonsterCalcLogic((float)(totalMinutes % 15) * 60));

            return returnStr;
        }

        private void OnApplicationPause(bool paused)
        {
            // The ad callback is polled on both pause and resume.
            this.PopupBannerLogic();
            if (paused)
            {
                if (RefManager.player == null)
                {
                    return;
                }
                // On pause the player is saved, and InitPush(true) is called when push
                // notification is on and the tutorial is over.
                RefManager.player.Save();
                if (RefManager.player.pushNoti && RefManager.tutorialManager.TutorialOver())
                {
                    PushManager.InitPush(true);
                }
            }
            else
            {
                if (RefManager.player != null)
                {
                    // On resume gameStartTime is restamped. Once the tutorial is over, BGBossCalc
                    // replays the time away, and a non-empty summary appears in a popup that
                    // refreshes the header when closed.
                    RefManager.player.gameStartTime = DateTime.Now;
                    if (!RefManager.player.pushNoti)
                    {
                        PushManager.InitPush(false);
                    }
                    if (RefManager.tutorialManager.TutorialOver())
                    {
                        string str = RefManager.battleManager.BGBossCalc();
                        if (!string.IsNullOrEmpty(str))
                        {
                            RefManager.pageManager.PushPopupPage(RefManager.lanManager.Text(LanguageJP.Popup_Boss_Appeared_Txt), str, () =>
                            {
                                RefManager.header.InitData();
                            }, "OK");
                        }
                    }
                }
                // Restarting the spawn timer keeps time in the background from turning into a
                // monster batch; BGBossCalc credits that time as experience instead.
                this._startVallevelTime = DateTime.Now;
            }
        }

        private void OnApplicationQuit()
        {
            if (RefManager.player != null)
            {
                // The player is saved, and InitPush gets true only when push notification is on
                // and the tutorial is over; otherwise it gets false.
                RefManager.player.Save();
                if (RefManager.player.pushNoti && RefManager.tutorialManager.TutorialOver())
                {
                    PushManager.InitPush(true);
                }
                else
                {
                    PushManager.InitPush(false);
                }
            }
        }

        public void ShowPreview(string desc)
        {
            // The popup appears only after TutorialAllOver; confirming it opens the store page.
            if (!RefManager.tutorialManager.TutorialAllOver())
            {
                return;
            }
            RefManager.pageManager.PushPopupPage(string.Empty, desc, () => { Application.OpenURL("market://details?id=com.example.game"); }, () => { }, "OK", "Cancle");
        }

        public void ShowInnerBanner()
        {
            // The bottom margin is the mode flag: 100 means the 320 by 250 inner banner, 0 means
            // the 320 by 50 footer banner, so a repeat call is skipped. The old banner is hidden
            // before the margin changes and the new one is shown.
            if (this.banner.margin.bottom != 100)
            {
                this.banner.Hide();
                this.banner.margin.bottom = 100;
                this.banner.ShowRelative(320, 250, "YOUR_ZUCKS_INNER_BANNER_FRAME_ID");
            }
        }

        public void HideInnerBanner()
        {
            // Mirror of ShowInnerBanner that returns to the footer size.
            if (this.banner.margin.bottom != 0)
            {
                this.banner.Hide();
                this.banner.margin.bottom = 0;
                this.banner.ShowRelative(320, 50, "YOUR_ZUCKS_FOOTER_BANNER_FRAME_ID");
            }
        }

        public void PopupBannerLogic()
        {
            if (this.interstitial == null)
            {
                return;
            }
            // Polled from Update every frame, even while the battle is paused. The callback runs
            // only on status 1 and is cleared, so it runs once.
            int statusCode = this.interstitial.InterstitialCallback();
            if (statusCode == 1 && this.interstitialCallback != null)
            {
                this.interstitialCallback(statusCode);
                this.interstitialCallback = null;
            }
        }

        public void ShowPopupBanner(InterstitialCallback callback = null, bool isEvent = false)
        {
            if (this.interstitial == null)
            {
                // The interstitial object is created on first use and reused afterwards.
                this.interstitial = RefManager.resourceManager.CreateGameObject<ZucksAdNetworkInterstitial>("ZucksAdNetworkInterstitial", false);
            }
            // isEvent selects the event frame ID instead of the normal one.
            if (isEvent)
            {
                this.interstitial.ShowInterstitial("ZucksAdNetworkInterstitial", "YOUR_ZUCKS_EVENT_INTERSTITIAL_FRAME_ID");
            }
            else
            {
                this.interstitial.ShowInterstitial("ZucksAdNetworkInterstitial", "YOUR_ZUCKS_INTERSTITIAL_FRAME_ID");
            }
            // Any earlier pending callback is replaced.
            this.interstitialCallback = callback;
        }

        /// <summary>
        /// Receives the status code, which is 1 whenever PopupBannerLogic calls it.
        /// </summary>
        public delegate void InterstitialCallback(int t);
    }
}
