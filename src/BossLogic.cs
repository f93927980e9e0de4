/*
 * Runs a boss that the player taps and that trades attacks with other VallevelCommon units. Each
 * tap raises a hit counter and shows a coloured HITS label. Once the counter reaches 20, heroes
 * that hit the boss attack it again instead of being countered. A four-second timer starts on the
 * first incoming attack and counts down in Update; after it runs out, the next attack counts as
 * damage. Born plays a magic-circle entrance before the base Born, and Death fades the boss out,
 * runs its callbacks and then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Scripts.Manager;

/// <summary>
/// ボスの行動管理
/// </summary>
public class BossLogic : VallevelCommon {
    private Image magicImg;

    /// <summary>
    /// ボスが触られたかどうか
    /// </summary>
    public bool beenClicked = false;

    /// <summary>
    /// ボスが攻撃された総数
    /// </summary>
    public int beenClickedCount = 0;

    /// <summary>
    /// ボスが攻撃を受けてない場合の倒れるタイマー
    /// </summary>
    private float deathTime = 4.0f;

    /// <summary>
    /// いまのボスの位置
    /// </summary>
    public Vector2 org = Vector2.zero;

    /// <summary>
    /// Setting Deathing first makes BtnClick ignore taps during the one-second fade. The passed
    /// callback runs before deathCallback, and the object is destroyed only after both.
    /// </summary>
    public override void Death(StatusCallback callback = null)
    {
        this.MonStatus = statusEnum.Deathing;
        AnimCommon.GetAnim(gameObject).AddAnimAlpah(new Color(1, 1, 1, 0), 1.0f,
            (AnimCommon.AnimType type) =>
            {
                if (callback != null)
                {
                    callback(this);
                }
                if (deathCallback != null)
                {
                    deathCallback(this);
                }
                RefManager.resourceManager.DestroyGameObject(this.gameObject);
            });
    }

    protected override void BtnClick()
    {
        // Taps are ignored while the boss is dying or has no status yet.
        if (this.MonStatus == statusEnum.Deathing || this.MonStatus == statusEnum.None)
        {
            return;
        }
        beenClicked = true;
        beenClickedCount++;
        BeenAttackedCountEffect();
        if (this.touchCallback != null)
        {
            // The heroes' flag is set before touchCallback runs, so the callback already sees it.
            // Without a touchCallback, a tap only counts and shows the label.
            RefManager.battleManager.heroes.targetBeenClick = true;
            this.touchCallback(this);
        }
    }

    /// <summary>
    /// ボスとたい戦う感じか、それともまだ倒される側か
    /// </summary>
    public bool IsClickOver
    {
        get
        {
            // At 20 taps, BeenAttecked stops countering heroes and lets them strike again.
            return beenClickedCount >= 20;
        }
    }

    /// <summary>
    /// ボスが攻撃を受けたときにアニメーションする
    /// </summary>
    private void BeenAttackedCountEffect()
    {
        // Each tap spawns its own label at a fixed spot under RefManager.body, so rapid taps stack
        // labels. Each label fades and destroys itself.
        Text textEffect = RefManager.resourceManager.LoadPrefab<Text>("BossClickedEffect");
        textEffect.transform.SetParent(RefManager.body.transform, false);
        textEffect.rectTransform.anchoredPosition = new Vector2(150, 320);
        textEffect.transform.localScale = Vector3.one * 1.5f;
        // The colour goes from white to green over hits 1–10, green to yellow over 11–20, then
        // yellow to red. For example, 15 hits is halfway between green and yellow, and Lerp clamps
        // so 30 or more stays fully red.
        if (beenClickedCount <= 10)
        {
            textEffect.color = Color.Lerp(Color.white, Color.green, beenClickedCount / (10f));
        }
        else if (beenClickedCount <= 20)
        {
            textEffect.color = Color.Lerp(Color.green, Color.yellow, (beenClickedCount - 10) / (10f));
        }
        else {
            textEffect.color = Color.Lerp(Color.yellow, Color.red, (beenClickedCount - 20) / (10f));
        }
        textEffect.text = "<size=120>" +
            beenClickedCount.ToString() +
            "</size><size=60>HITS！</size>";
        AnimCommon.GetAnim(textEffect.gameObject).AddAnimAlpah(
            Color.clear, 4.0f, (AnimCommon.AnimType typ) =>
        {
            RefManager.resourceManager.DestroyGameObject(textEffect.gameObject);
        });
    }

    private float layerCheckTime = 0;

    private void Update()
    {
        // The timer is idle at exactly 4.0 and only counts down once BeenAttecked has nudged it
        // below that.
        if (deathTime < 4.0f)
        {
            deathTime -= Time.deltaTime;
        }
        layerCheckTime += Time.deltaTime;
        // About once a second, the boss is moved to the heroes' sibling index minus one, so it
        // keeps drawing directly behind the heroes.
        if (layerCheckTime > 1 && RefManager.battleManager.heroes != null)
        {
            this.gameObject.transform.SetSiblingIndex(RefManager.battleManager.heroes.transform.GetSiblingIndex() - 1);
            layerCheckTime = 0;
        }
    }

    /// <summary>
    /// ボスが攻撃されたとき
    /// </summary>
    /// <param name="attacker">攻撃したモンスター</param>
    /// <returns>ダメージ受けたかどうか</returns>
    public override bool BeenAttecked(VallevelCommon attacker)
    {
        // The first attack records the local position in org; a boss sitting exactly at the origin
        // is recorded again on later calls.
        if (org == Vector2.zero)
        {
            org = transform.localPosition;
        }
        if (deathTime == 4.0f)
        {
            deathTime -= Time.deltaTime;
        }
        // When the countdown has run out, the timer returns to idle and this attack reports
        // damage. Every other attack returns false and is answered after the shake.
        if (deathTime <= 0)
        {
            deathTime = 4.0f;
            return true;
        }

        // Six short sideways shakes play first. Then a hero attacking after 20 taps attacks the
        // boss again with 1 as its value, and any other attacker is countered.
        AnimCommon.GetAnim(this.gameObject).AddAnimShake(6, 0.02f, Vector2.right * 8, (AnimCommon.AnimType a) =>
        {
            //確定クリック後、かつヒーローに攻撃されたら
            if (this.IsClickOver && attacker is Heroes)
            {
                (attacker as Heroes).Attack(this, 1, (attacker as Heroes).attackCallback);
            }
            else
            {
                this.Attack(attacker, null);
            }
        });
        return false;
    }

    /// <summary>
    /// ボスが攻撃するとき
    /// </summary>
    /// <param name="vallevel">攻撃される対象</param>
    public override void Attack(VallevelCommon vallevel, StatusCallback callback = null)
    {
        _vallevelTarget = vallevel;
        this.MonStatus = statusEnum.Attacking;
        // The lunge offset is the difference between the two anchored positions.
        AnimCommon.GetAnim(this.gameObject).AddAnimShake(1, 0.5f, (this.GetComponent<RectTransform>().anchoredPosition - vallevel.GetComponent<RectTransform>().anchoredPosition),
            (AnimCommon.AnimType a) =>
            {
                RefManager.audioManager.PlaySEAudio(AudioManager.attackBossSE);
                // The status goes back to Normal only if the target reports damage and, when a
                // callback is given, that callback returns true; otherwise the boss stays
                // Attacking. The Attacking check keeps a status set meanwhile, such as Deathing,
                // from being overwritten.
                if (vallevel.BeenAttecked(this))
                {
                    if (callback != null)
                    {
                        if (callback(this))
                        {
                            if (this.MonStatus == statusEnum.Attacking)
                            {
                                this.MonStatus = statusEnum.Normal;
                            }
                        }
                    }
                    else
                    {
                        if (this.MonStatus == statusEnum.Attacking)
                        {
                            this.MonStatus = statusEnum.Normal;
                        }
                    }
                }
            });
    }

    /// <summary>
    /// ボスが表示される
    /// </summary>
    /// <param name="callback">表示し終わる後の処理</param>
    public override void Born(StatusCallback callback = null)
    {
        // The circle is parented to the boss's parent, not the boss, so it can sit 100 units lower
        // and be layered behind the boss.
        magicImg = RefManager.resourceManager.CreateGameObject<Image>("magic");
        magicImg.sprite = RefManager.resourceManager.LoadLocalSprite("Boss/032magiccircle01");
        magicImg.transform.SetParent(transform.parent, false);

        Vector2 vec = transform.localPosition;
        vec.y -= 100;
        magicImg.transform.localPosition = vec;
        magicImg.color = new Color(1f, 1f, 1f, 0);
        magicImg.SetNativeSize();
        // The boss goes one below the heroes' index and the circle two below, which keeps the
        // circle behind the boss and the boss behind the heroes.
        this.transform.SetSiblingIndex(RefManager.battleManager.heroes.transform.GetSiblingIndex() - 1);
        magicImg.transform.SetSiblingIndex(RefManager.battleManager.heroes.transform.GetSiblingIndex() - 2);
        AnimCommon.GetAnim(magicImg.gameObject).AddAnimAlpah(new Color(1, 1, 1, 1), 1.5f);
        // The circle fades in over 1.5 s while alternating two frames. When the frame animation
        // ends, it fades out over 1.5 s and is destroyed.
        AnimCommon.GetAnim(magicImg.gameObject).AddAnimSprite(
            new List<string>() { "Boss/032magiccircle01", "Boss/032magiccircle02" }, 0.3f, 5, (AnimCommon.AnimType at) =>
        {
            AnimCommon.GetAnim(magicImg.gameObject).AddAnimAlpah(
                new Color(1, 1, 1, 0), 1.5f,
                (AnimCommon.AnimType a) =>
                {
                    RefManager.resourceManager.DestroyGameObject(magicImg.gameObject);
                });
        });
        // base.Born runs 1.2 s later through BornSecond, while the circle is still visible.
        Invoke("BornSecond", 1.2f);
        RefManager.audioManager.PlaySEAudio(AudioManager.bossMagicSE);
        // Clearing the tap count and the timer lets a reused boss start each appearance fresh.
        this.beenClickedCount = 0;
        this.deathTime = 4.0f;
    }

    private void BornSecond()
    {
        base.Born();
    }

    private void MagicImgDisappear()
    {
    }

    /// <summary>
    /// ボスが普通の待機状態
    /// </summary>
    public override void Standby()
    {
        if (this.MonStatus == statusEnum.Normal)
        {
            // The idle sprite is the icon of the MasterBoss entry keyed by the BossID of
            // masterData read as a MasterEvent.
            AnimCommon.GetAnim(this.gameObject).AddAnimSprite(new List<string>() { ResourceManager.GetBossIcon(MasterTableBase<MasterBoss>.instatnce.AllDic[(this.masterData as MasterEvent).BossID].Icon) }, 0.8f, 0);
        }
    }
}
