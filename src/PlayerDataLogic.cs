/*
 * Holds one player's whole saveable state and saves and loads it with BinaryFormatter to game.dat
 * under Application.persistentDataPath. Setting point or exp refreshes the header. Setting heroID
 * rebuilds the unlocked monsters, rank and experience cap from the MasterHeroe table, so that
 * table must be loaded before an instance is built. The class also applies the progress rules:
 * spending points on unlocks and items, levelling up through hero IDs, event cooldowns and a daily
 * share limit. Death builds a fresh instance that carries over the lasting fields and recomputes
 * speed multipliers through InitBloodline.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Scripts.Manager;

/// <summary>
/// プレイヤーのデータを一覧にしたサーバー保存用のクラス
/// </summary>
[Serializable]
public class PlayerDataLogic {

    [Serializable]
    public class LocalNoti
    {
        public string message;

        public int second;

        public string id;
    }

    /// <summary>
    /// Assigning through the heroID setter fills unlockVallevel, expMax, exp and rank for hero 1
    /// and refreshes the header and library page. Field initializers have already run, so the
    /// default unlockVallevel list is replaced here.
    /// </summary>
    public PlayerDataLogic()
    {
        heroID = 1;
    }

    /// <summary>
    /// This is set when the object is constructed. Deserialization restores the saved value
    /// instead, since BinaryFormatter does not run initializers.
    /// </summary>
    public DateTime _gameStartTime = DateTime.Now;

    /// <summary>
    /// ゲームを開始した時間
    /// </summary>
    public DateTime gameStartTime { get { return _gameStartTime; } set { _gameStartTime = value; } }

    private bool _bgmMute;

    /// <summary>
    /// サウンドをミュートにするか
    /// </summary>
    public bool bgmMute { get { return _bgmMute; } set { _bgmMute = value; } }

    TSType _tutorialStep;

    /// <summary>
    /// チュートリアルステップ
    /// </summary>
    public TSType tutorialStep { get { return _tutorialStep; } set { _tutorialStep = value; } }

    bool _seMute;

    /// <summary>
    /// サウンドをミュートにするか
    /// </summary>
    public bool seMute { get { return _seMute; } set { _seMute = value; } }

    /// <summary>
    /// Push notifications are on by default for a new player.
    /// </summary>
    private bool _pushNoti = true;

    /// <summary>
    /// プッシュ通知が欲しいかどうか
    /// </summary>
    public bool pushNoti { get { return _pushNoti; } set { _pushNoti = value; } }

    private DateTime _gameEndTime;

    /// <summary>
    /// ゲームが終了した時間
    /// </summary>
    public DateTime gameEndTime { get { return _gameEndTime; } set { _gameEndTime = value; } }

    /// <summary>
    /// maxID and maxHisID start at 1, are raised only in LevelUp, and are kept across Death.
    /// </summary>
    private int _maxID = 1;

    /// <summary>
    /// 今まで解除できて最大のhero ID
    /// </summary>
    public int maxID { get { return _maxID; } set { _maxID = value; } }

    private int _maxHisID = 1;

    /// <summary>
    /// 今まで解除できて最大のhero ID
    /// </summary>
    public int maxHisID { get { return _maxHisID; } set { _maxHisID = value; } }

    private int _point;

    /// <summary>
    /// プレイヤー通貨を取得または設定します
    /// </summary>
    public int point
    {
        get { return _point; }
        // Every point change, including the deductions in the unlock and buy methods, refreshes
        // the header when needRefrashHeader allows it.
        set { _point = value; RefrashHeader(); }
    }

    private float _exp;

    /// <summary>
    /// 経験値を取得または設定します
    /// </summary>
    public float exp
    {
        get { return _exp; }
        set { _exp = value; RefrashHeader(); }
    }

    private int _expMax;

    /// <summary>
    /// 経験値最大値を取得または設定します
    /// </summary>
    public int expMax
    {
        get { return _expMax; }
        set { _expMax = value; }
    }

    private string _rank = string.Empty;

    /// <summary>
    /// 種族名
    /// </summary>
    public string rank
    {
        get { return _rank; }
        set { _rank = value; }
    }

    private int _heroID;

    /// <summary>
    /// プレイヤーのキャラクターID
    /// </summary>
    public int heroID
    {
        get
        {
            // A hero ID of 0 is replaced by 1 through the setter, so the derived fields get built
            // on first read.
            if (_heroID == 0)
            {
                heroID = 1;
            }
            return _heroID;
        }
        set
        {
            // A value with no MasterHeroe entry throws from the dictionary indexer before anything
            // changes.
            this.unlockVallevel = MasterTableBase<MasterHeroe>.instatnce.AllDic[value.ToString()].AccessMonster();
            // expMax is taken from this hero's MaxExp, and exp reset, only when a next hero
            // exists. On the last hero, both keep their previous values.
            if (MasterTableBase<MasterHeroe>.instatnce.AllDic.ContainsKey((value + 1).ToString())) {
                this.expMax = MasterTableBase<MasterHeroe>.instatnce.AllDic[value.ToString()].MaxExp;
                this.exp = 0;
            }
            this.rank = MasterTableBase<MasterHeroe>.instatnce.AllDic[value.ToString()].Name;
            RefrashHeader();
            RefrashLibPage();
            _heroID = value;
        }
    }

    private int _deadCount;

    /// <summary>
    /// 死んだ回数
    /// </summary>
    public int deadCount
    {
        get { return _deadCount; }
        set { _deadCount = value; }
    }

    private List<string> _unlockVallevel = new List<string>();

    /// <summary>
    /// 解放されてるモンスターのID
    /// </summary>
    public List<string> unlockVallevel
    {
        get { return _unlockVallevel; }
        set { _unlockVallevel = value; RefrashLibPage(); }
    }

    private List<bool> _futureBossPro = new List<bool>();

    /// <summary>
    /// フューチャーボスをプレイヤーが見てるかどうかのリスト
    /// </summary>
    public List<bool> futureBossPro
    {
        get { return _futureBossPro; }
        set { _futureBossPro = value; }
    }


    private List<KeyValuePair<string, BossAppear>> _appeBoss = new List<KeyValuePair<string, BossAppear>>();

    /// <summary>
    /// ボス情報リスト
    /// </summary>
    public List<KeyValuePair<string, BossAppear>> appeBoss
    {
        get { return _appeBoss; }
        set
        {
            _appeBoss = value;
            // Only assignment trims the list. It keeps the newest 50 entries by removing from the
            // front in place, so 53 entries lose the first 3. Entries added through the getter
            // wait for the next assignment.
            if (_appeBoss.Count > 50)
            {
                _appeBoss.RemoveRange(0, _appeBoss.Count - 50);
            }
        }
    }

    private Dictionary<string, int> _handleItem = new Dictionary<string, int>();

    /// <summary>
    /// プレイヤーのアイテムリストを取得または設定します
    /// </summary>
    public Dictionary<string, int> handleItem
    {
        get { return _handleItem; }
        set { _handleItem = value; }
    }

    /// <summary>
    /// イベントユニック ID、イベント発生日時
    /// </summary>
    private Dictionary<string, DateTime> _lastEventDates = new Dictionary<string, DateTime>();

    /// <summary>
    /// イベントユニック ID、イベント発生日時
    /// </summary>
    public Dictionary<string, DateTime> lastEventDates
    {
        get { return _lastEventDates; }
        set { _lastEventDates = value; }
    }

    /// <summary>
    /// 解放されてのアイテムID
    /// </summary>
    public List<string> _unlockItem = new List<string>();

    /// <summary>
    /// 購入できるアイテムのリストを取得または設定します
    /// </summary>
    public List<string> unlockItem
    {
        get { return _unlockItem; }
        set { _unlockItem = value; RefrashLibPage(); }
    }

    /// <summary>
    /// 解放されてのイベントID
    /// </summary>
    private List<string> _unlockEvent = new List<string>();

    /// <summary>
    /// 解放されてのイベントID
    /// </summary>
    public List<string> unlockEvent
    {
        get { return _unlockEvent; }
        set { _unlockEvent = value; }
    }

    /// <summary>
    /// 購入したアイテムのスキルを取得または設定します
    /// </summary>
    private Dictionary<string, int> _usingItem = new Dictionary<string, int>();

    /// <summary>
    /// 購入したアイテムのスキルを取得または設定します
    /// </summary>
    public Dictionary<string, int> usingItem
    {
        get { return _usingItem; }
        set { _usingItem = value; }
    }

    /// <summary>
    /// ツイッターの拡散をしました時間の状態
    /// </summary>
    private Dictionary<string, int> _speedUp = new Dictionary<string, int>();

    /// <summary>
    /// ツイッターの拡散をしました時間の状態
    /// </summary>
    public Dictionary<string, int> speedUp
    {
        get { return _speedUp; }
        set { _speedUp = value; }
    }

    /// <summary>
    /// These are the experience (em) and movement (sm) speed multipliers. They default to 1 and are
    /// set by InitBloodline.
    /// </summary>
    [Serializable]
    public class BLData
    {
        public float em = 1;
        public float sm = 1;
    }

    /// <summary>
    /// 速度のステータス
    /// </summary>
    private BLData _speedData = new BLData();

    /// <summary>
    /// ブラッドライン速度のステータスを取得または設定します
    /// </summary>
    public BLData speedData
    {
        get { return _speedData; }
        set { _speedData = value; }
    }


    /// <summary>
    /// This field is not saved, so after deserialization it is null and InitBloodline rebuilds it.
    /// It caches the MasterBloodline IDs as integers.
    /// </summary>
    [NonSerialized]
    private List<int> bloodlineNum = new List<int>();

    /// <summary>
    /// 八回連打ヒット数
    /// </summary>
    private int _maxTapCount;

    /// <summary>
    /// 八回連打ヒット数
    /// </summary>
    public int maxTapCount
    {
        get { return _maxTapCount; }
        set { _maxTapCount = value; }
    }

    /// <summary>
    /// いまのヒーローは最大なのか
    /// </summary>
    /// <returns>いまのヒーローは最大なのか</returns>
    public bool IsMaxLevel()
    {
        // The top hero is the one whose ID plus one has no MasterHeroe entry.
        return !MasterTableBase<MasterHeroe>.instatnce.AllDic.ContainsKey((this.heroID + 1).ToString());
    }

    /// <summary>
    /// いまの履歴最大級のヒーローのマスターデータ
    /// </summary>
    public MasterHeroe GetHisMaxMaster()
    {
        return MasterTableBase<MasterHeroe>.instatnce.AllDic[maxHisID.ToString()];
    }

    /// <summary>
    /// いまのヒーローは進化できるのか
    /// </summary>
    /// <returns>いまのヒーローは進化できるのか</returns>
    public bool CanLevelUp()
    {
        // Levelling up needs a full experience bar and an existing next hero.
        if (exp >= expMax && MasterTableBase<MasterHeroe>.instatnce.AllDic.ContainsKey((heroID + 1).ToString()))
        {
            // A hero below the highest ID ever reached levels up without items. Only new ground
            // requires the current hero's item counts.
            if (heroID < maxHisID)
            {
                return true;
            }
            else  {
                foreach (var item in MasterTableBase<MasterHeroe>.instatnce.AllDic[heroID.ToString()].AccessItemCounts())
                {
                    // An item that is neither held nor unlocked turns on the footer's shop warning
                    // as a side effect of this check.
                    if (!handleItem.ContainsKey(item.Key) && !unlockItem.Contains(item.Key))
                    {
                        RefManager.footer.InitShopWarning(true);
                    }

                    // The first missing or short item ends the check with false, so later items
                    // are not examined. For example, needing 3 of an item while holding 2 fails.
                    if (!handleItem.ContainsKey(item.Key) || item.Value > handleItem[item.Key])
                    {
                        return false;
                    }
                }
            }
        }
        else {
            return false;
        }
        return true;
    }

    /// <summary>
    /// いまのヒーローを進化させる
    /// </summary>
    /// <returns>いまのヒーローを進化させる</returns>
    public MasterHeroe LevelUp()
    {
        // exp is reset even on the last hero, where the ID stays the same.
        exp = 0;
        if (!MasterTableBase<MasterHeroe>.instatnce.AllDic.ContainsKey((heroID + 1).ToString()))
        {
        }
        else
        {
            // Going through the heroID setter re-derives unlocks, expMax and rank for the new
            // hero.
            this.heroID += 1;
            this.maxHisID = Math.Max(this.heroID, this.maxHisID);
            if (maxID < heroID)
            {
                maxID = heroID;
            }
        }
        // Multipliers are recomputed because their caps come from the current hero's master data.
        InitBloodline();
        return MasterTableBase<MasterHeroe>.instatnce.AllDic[heroID.ToString()];
    }

    /// <summary>
    /// いまのヒーローは進化の前なのか
    /// </summary>
    /// <returns>いまのヒーローは進化の前なのか</returns>
    public bool LevelUpBefore()
    {
        // Returns true when the current hero is at or above the highest ID reached, meaning the
        // next level-up needs items in CanLevelUp.
        if (heroID >= maxHisID)
        {
            //デフォルトのやつ
            return true;
        }

        return false;
    }

    /// <summary>
    /// アンロックイベントをする
    /// </summary>
    /// <param name="eventID">イベントID</param>
    /// <returns>成功したかどうか</returns>
    public bool UnlockEvent(string eventID)
    {
        // An unknown event ID throws from the table lookup. A known one fails without charge when
        // points are short or it is already unlocked.
        int cost = MasterTableBase<MasterEvent>.instatnce.AllDic[eventID].CostPoint;
        if (cost > point || unlockEvent.Contains(eventID))
        {
            return false;
        }
        else
        {
            this.point -= cost;
            unlockEvent.Add(eventID);
            return true;
        }
    }

    /// <summary>
    /// アンロックアイテムをする
    /// </summary>
    /// <param name="itemID">アイテムID</param>
    /// <returns>成功したかどうか</returns>
    public bool UnlockItem(string itemID)
    {
        // Follows the same rules as UnlockEvent, using the item's UnlockCost.
        int cost = MasterTableBase<MasterItem>.instatnce.AllDic[itemID].UnlockCost;
        if (cost > point || unlockItem.Contains(itemID))
        {
            return false;
        }
        else
        {
            this.point -= cost;
            unlockItem.Add(itemID);
            return true;
        }
    }

    /// <summary>
    /// アイテムを解除できるのか
    /// 解除済み?レベル最大?
    /// </summary>
    /// <param name="itemID">アイテムID</param>
    /// <returns>解除できるのか</returns>
    public bool CanUnlockItem(string itemID)
    {
        // The item must be offered by the current hero or already held. Also, the experience bar
        // read from RefManager.player must be full.
        if (!MasterTableBase<MasterHeroe>.instatnce.AllDic[heroID.ToString()].AccessItem().Contains(itemID)
            && !handleItem.ContainsKey(itemID))
        {
            return false;
        }

        if (RefManager.player.exp < RefManager.player.expMax)
        {
            return false;
        }

        return true;
    }

    private int _acdBoss;

    public int acdBoss
    {
        get { return _acdBoss; }
        set { _acdBoss = value; }
    }

    /// <summary>
    /// アイテムを購入する
    /// </summary>
    /// <param name="itemID">アイテムID</param>
    /// <param name="count">購入したい数</param>
    /// <returns>成功したかどうか</returns>
    public bool BuyItem(string itemID, int count = 1)
    {
        // The total price is unit Cost times count, for example 30 × 3 = 90. The purchase happens
        // entirely or not at all.
        int cost = MasterTableBase<MasterItem>.instatnce.AllDic[itemID].Cost * count;
        if (cost > point)
        {
            return false;
        }
        else
        {
            this.point -= cost;
            if (this.handleItem.ContainsKey(itemID))
            {
                this.handleItem[itemID] += count;
            }
            else
            {
                this.handleItem.Add(itemID, count);
            }
            return true;
        }
    }

    /// <summary>
    /// アイテムを拾う
    /// </summary>
    /// <param name="itemID">アイテムID</param>
    /// <param name="count">ゲットしたい数</param>
    public void CatchItem(string itemID, int count = 1)
    {

        // Stacks the same way as BuyItem, but costs nothing.
        if (this.handleItem.ContainsKey(itemID))
        {
            this.handleItem[itemID] += count;
        }
        else
        {
            this.handleItem.Add(itemID, count);
        }
    }

    /// <summary>
    /// アイテムを使う
    /// </summary>
    /// <param name="itemID">アイテムID</param>
    /// <param name="count">使いたい数</param>
    /// <returns>成功したかどうか</returns>
    public bool UseItem(string itemID, int count = 1)
    {
        // A count reaching zero removes the key, so a held item always has a positive count.
        if (this.handleItem.ContainsKey(itemID) && this.handleItem[itemID] >= count)
        {
            this.handleItem[itemID] -= count;
            if (this.handleItem[itemID] == 0)
            {
                this.handleItem.Remove(itemID);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 八回連打ヒット数を更新する
    /// </summary>
    /// <param name="count">今まで得たヒット数</param>
    public int UpdateTapCount(int count)
    {
        // Returns the new record when count beats the old one, otherwise 0. An equal count is not
        // a record.
        if (maxTapCount < count)
        {
            maxTapCount = count;
            return count;
        }

        return 0;
    }

    /// <summary>
    /// いまのレベルで使えるアイテムリストを取得する
    /// </summary>
    /// <returns></returns>
    public List<string> GetCurAccessItem()
    {
        // Uses maxHisID, so the list comes from the highest hero ever reached, not the current
        // one.
        return MasterTableBase<MasterHeroe>.instatnce.AllDic[maxHisID.ToString()].AccessItem();
    }

    /// <summary>
    /// イベント発火のDatetimeをLastEventDatesににセットする
    /// </summary>
    /// <param name="eventID">発生イベントのユニークID</param>
    public void FireEvent(string eventID)
    {
        // Stamps the event with the current local time, which starts its cooldown for
        // CanFireEvent.
        if (this.lastEventDates.ContainsKey(eventID))
        {
            this.lastEventDates[eventID] = System.DateTime.Now;
        }
        else
        {
            this.lastEventDates.Add(eventID, System.DateTime.Now);
        }
    }

    /// <summary>
    /// イベント発生できるのかできないのか
    /// </summary>
    /// <param name="eventID">発生イベントのユニークID</param>
    /// <returns>できるのかできないのか</returns>
    public int CanFireEvent(string eventID, int processTime)
    {
        // Returns the seconds left in a cooldown of processTime minutes, or 0 if the event never
        // fired or the cooldown has passed. For processTime 5 the cooldown is 300 s, so an event
        // fired 120.4 s ago gives Ceiling(179.6) = 180.
        if (this.lastEventDates.ContainsKey(eventID))
        {
            float second = (float)(DateTime.Now - this.lastEventDates[eventID]).TotalSeconds;
            if (second > processTime * 60f)
            {
                return 0;
            }
            else
            {
                return (int)Math.Ceiling(processTime * 60f - second);
            }
        }
        return 0;
    }

    /// <summary>
    /// ボスの発生時間をリセットします
    /// </summary>
    /// <param name="eventID">発生イベントのユニークID</param>
    public void ResetEventTime(string eventID)
    {
        // Removing the stamp makes CanFireEvent return 0 at once.
        if (this.lastEventDates.ContainsKey(eventID))
        {
            this.lastEventDates.Remove(eventID);
        }
    }

    /// <summary>
    /// ツイターで拡散のスピードアップができるのか
    /// </summary>
    /// <returns>ツイターで拡散のスピードアップができる感</returns>
    public bool TwitterSpeedUp()
    {
        // Counts uses per local day, keyed as yyMMdd. The first two calls of a day return true and
        // later calls return false.
        string dateStr = DateTime.Now.ToString("yyMMdd");
        if (speedUp.ContainsKey(dateStr))
        {
            if (speedUp[dateStr] >= 2)
            {
                return false;
            }
            else {
                speedUp[dateStr]++;
            }
        }
        else
        {
            // On a new day, older keys are cleared so the dictionary only ever holds today's
            // count.
            speedUp.Clear();
            speedUp.Add(dateStr, 1);
        }
        return true;
    }

    /// <summary>
    /// シーンで使うヒーローのマスターデータ
    /// </summary>
    /// <returns>ヒーローのマスターデータを取得</returns>
    public MasterHeroe heroData
    {
        get
        {
            return MasterTableBase<MasterHeroe>.instatnce.AllDic[this.heroID.ToString()];
        }
    }

    /// <summary>
    /// プレイヤーのPTの追加
    /// </summary>
    /// <param name="point">いま獲得したPT</param>
    /// <returns>追加後のPT</returns>
    public int AddPoint(int point)
    {
        // Goes through the point setter, so the header refreshes.
        this.point += point;
        return this.point;
    }

    /// <summary>
    /// プレイヤーの経験値の追加
    /// </summary>
    /// <param name="e">いま獲得した経験値</param>
    /// <returns>進化するとき溢れた経験値</returns>
    public float AddExp(float e)
    {
        // exp is capped at expMax and the excess is returned. For example, exp 80, expMax 100 and
        // e 30 gives exp 100 and returns 10.
        if (this.exp + e > this.expMax)
        {
            float overFlow = this.exp + e - this.expMax;
            this.exp = this.expMax;
            return overFlow;
        }
        else {
            this.exp += e;
            return 0;
        }
    }

    /// <summary>
    /// キャラの速度の初期化
    /// </summary>
    public void InitBloodline()
    {
        if (bloodlineNum == null)
        {
            this.bloodlineNum = new List<int>();
        }
        //死んだ回数に1をプラス
        int deathCount = this.deadCount + 1;
        if (bloodlineNum.Count == 0)
        {
            //血統の一覧の初期化
            foreach (var master in MasterTableBase<MasterBloodline>.instatnce.AllList)
            {
                // The list is filled once from AllList and sorted later, so table order does not
                // matter.
                bloodlineNum.Add(int.Parse(master.ID));
            }
        }
        //取得したいマスターデータ
        MasterBloodline mb = null;
        //死んだ回数が最大値を超えるのか
        if (deathCount > 300)
        {
            //最大値のやつを取って来る
            mb = MasterTableBase<MasterBloodline>.instatnce.AllDic["300"];
        }
        else if (MasterTableBase<MasterBloodline>.instatnce.AllDic.ContainsKey(deathCount.ToString()))
        {
            //存在してるやつを取って来る
            mb = MasterTableBase<MasterBloodline>.instatnce.AllDic[deathCount.ToString()];
        }
        else
        {
            //存在してないやつ
            bloodlineNum.Add(deathCount);
            //小さい順にソートする
            bloodlineNum.Sort();
            //最初の値があるところ
            int findIndex = bloodlineNum.FindIndex((num) => { return num == deathCount; });
            // A death count with no table entry gets linearly interpolated values from the nearest
            // IDs below and above it. These are found by inserting the count into the sorted list
            // and taking its neighbours, so the table must have an entry on each side. With IDs 1
            // and 10 and a count of 4, the values lie 3/9 of the way from ID 1 toward ID 10.
            mb = new MasterBloodline();
            //ひとつ前の値
            var mb1 = MasterTableBase<MasterBloodline>.instatnce.AllDic[bloodlineNum[findIndex - 1].ToString()];
            //すぐ次の値
            var mb2 = MasterTableBase<MasterBloodline>.instatnce.AllDic[bloodlineNum[findIndex + 1].ToString()];
            //平均補正を使う
            mb.EM = (mb2.EM - mb1.EM) * (deathCount - int.Parse(mb1.ID)) / (int.Parse(mb2.ID) - int.Parse(mb1.ID)) + mb1.EM;
            mb.SM = (mb2.SM - mb1.SM) * (deathCount - int.Parse(mb1.ID)) / (int.Parse(mb2.ID) - int.Parse(mb1.ID)) + mb1.SM;
            // IDに死んだ回数を入れる
            mb.ID = deathCount.ToString();
            // The temporary count is removed so the cached list keeps mirroring the table.
            bloodlineNum.Remove(deathCount);
        }
        //獲得したステータスをいれる
        speedData.em = Math.Min(mb.EM, this.heroData.MaxExpSpeed);
        // The results are capped by the current hero's MaxExpSpeed and MaxMoveSpeed.
        speedData.sm = Math.Min(mb.SM, this.heroData.MaxMoveSpeed);
    }

    /// <summary>
    /// プレイヤーが死んだとき
    /// </summary>
    /// <returns>新しいプレイヤー</returns>
    public PlayerDataLogic Death()
    {
        // The constructor gives the new player hero 1. Fields not copied below, such as usingItem
        // and futureBossPro, start from their defaults.
        PlayerDataLogic nextDatas = new PlayerDataLogic();
        // The death reward is the dying hero's DeathPt, added to the carried-over points.
        nextDatas.point = this.point + MasterTableBase<MasterHeroe>.instatnce.AllDic[this.heroID.ToString()].DeathPt;
        nextDatas.deadCount = this.deadCount + 1;
        // Collections are handed over by reference, so the old and new objects share them.
        // Assigning appeBoss also trims it to 50.
        nextDatas.appeBoss = this.appeBoss;
        nextDatas.handleItem = this.handleItem;
        nextDatas.unlockVallevel = this.unlockVallevel;
        nextDatas.unlockEvent = this.unlockEvent;
        nextDatas.unlockItem = this.unlockItem;
        nextDatas.heroID = 1;
        nextDatas.maxID = this.maxID;
        nextDatas.bgmMute = this.bgmMute;
        nextDatas.seMute = this.seMute;
        nextDatas.pushNoti = this.pushNoti;
        nextDatas.maxHisID = this.maxHisID;
        nextDatas.tutorialStep = this.tutorialStep;
        nextDatas.gameEndTime = DateTime.Now;
        nextDatas.needRefrashHeader = this.needRefrashHeader;
        nextDatas.lastEventDates = this.lastEventDates;
        nextDatas.maxTapCount = this.maxTapCount;
        nextDatas.speedUp = this.speedUp;
        // Runs after deadCount is copied, so the multipliers match the new death count.
        nextDatas.InitBloodline();
        return nextDatas;
    }

    /// <summary>
    /// ローカルプッシュを予約リストに書ける
    /// </summary>
    public List<LocalNoti> InitLocalNoti()
    {
        List<LocalNoti> myNoti = new List<LocalNoti>();
        
        return myNoti;
    }

    /// <summary>
    /// サーバーデータの保存(ローカル)
    /// </summary>
    public bool Save()
    {
        try
        {
            // The end time is stamped before writing, so the file records when it was saved.
            this.gameEndTime = DateTime.Now;
            var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // FileMode.Create overwrites any earlier save. Any exception, including a
            // serialization failure, makes Save return false.
            using (var file = System.IO.File.Open(Application.persistentDataPath + "/game.dat", System.IO.FileMode.Create))
            {
                bf.Serialize(file, this);
            }
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// サーバーデータの読み込み
    /// </summary>
    /// <returns>サーバーのデータを返却</returns>
    public static PlayerDataLogic Load()
    {
        PlayerDataLogic sd = null;
        try
        {
            // A missing file or a failed read leaves sd null, and the exception is swallowed.
            if (System.IO.File.Exists(Application.persistentDataPath + "/game.dat"))
            {
                var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                using (var file = System.IO.File.Open(Application.persistentDataPath + "/game.dat", System.IO.FileMode.Open))
                {
                    sd = (PlayerDataLogic)bf.Deserialize(file);
                }
            }
        }
        catch (Exception)
        {
            //ファイルがなかったらなんもしない
        }
        finally
        {
            //ファイル読み込み失敗もしくは途中でアプリ終了したら
            if (sd == null || sd.tutorialStep < TSType.Finish)
            {
                // A save whose tutorialStep is below Finish is discarded like a missing one. The
                // player then restarts with fresh data and 100 points.
                sd = new PlayerDataLogic();
                sd.gameEndTime = DateTime.Now;
                sd.gameStartTime = DateTime.Now;
                sd.AddPoint(100);
            }
        }
        return sd;
    }

    /// <summary>
    /// This flag gates RefrashHeader and is copied across Death.
    /// </summary>
    private bool _needRefrashHeader = true;

    /// <summary>
    /// ヘッダーの更新をする必要があるかどうか
    /// </summary>
    public bool needRefrashHeader
    {
        get { return _needRefrashHeader; }
        set { _needRefrashHeader = value; }
    }

    /// <summary>
    /// ヘッダーの更新をする
    /// </summary>
    public void RefrashHeader()
    {
        // The refresh is skipped when the flag is off or no header is registered.
        if (!this.needRefrashHeader)
        {
            return;
        }

        if (RefManager.header != null)
        {
            RefManager.header.InitData();
        }
    }

    /// <summary>
    /// 図鑑の更新をする
    /// </summary>
    public void RefrashLibPage()
    {
        if (RefManager.libPage != null)
        {
            RefManager.libPage.RefreshPage();
        }
    }

    /// <summary>
    /// ボスログのデータ
    /// </summary>
    [Serializable]
    public class BossAppear
    {
        /// <summary>
        /// 出現時間
        /// </summary>
        public DateTime appeTime;

        /// <summary>
        /// 挑戦成功したかどうか
        /// </summary>
        public bool isWin = false;

        /// <summary>
        /// どのイベントから湧いて来た
        /// </summary>
        public int fromEvent = 0;

        /// <summary>
        /// やられた理由
        /// </summary>
        public int reason = 0;

        /// <summary>
        /// やられたときは何回目の死
        /// </summary>
        public int deadCount = 0;

        /// <summary>
        /// どのキャラでやられた
        /// </summary>
        public int currentHero = 1;

        /// <summary>
        /// The death number and hero are read from RefManager.player, so a player must be set when
        /// this runs.
        /// </summary>
        public BossAppear(DateTime time, bool win, int fromEvent)
        {
            this.appeTime = time;
            this.isWin = win;
            this.fromEvent = fromEvent;
            // Unity's integer Random.Range excludes the maximum, so the index is valid for any
            // non-empty list.
            this.reason = UnityEngine.Random.Range(0, LanguageJP.Boss_Fail_Reason.Count);
            this.deadCount = RefManager.player.deadCount + 1;
            this.currentHero = RefManager.player.heroID;
        }
    }
}
