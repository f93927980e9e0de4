/*
 * Controls the player's hero on the battle board as a subclass of VallevelCommon. Each action sets
 * MonStatus, then queues an AnimCommon animation whose completion returns the hero to Normal only
 * if the status is still the one that action set. Attack and BeenAttecked call each other. Attack
 * plays the hero's attack sprites and then calls the target's BeenAttecked. The hero's own
 * BeenAttecked shakes and then counter-attacks, keeping the pending attackCallback. Update keeps
 * the icon in step with the player's current hero ID and leaves fading shadow copies while the
 * battle speed-up is active.
 */
using UnityEngine;
using UnityEngine.UI;
using Scripts.Manager;

public class Heroes : VallevelCommon
{
    #region Public Field

    /// <summary>
    /// Set by the base BtnClick when another unit is tapped. Moving(GameObject) doubles the speed
    /// while it is true, and Attack clears it.
    /// </summary>
    public bool targetBeenClick;
    /// <summary>
    /// Completion callback of the attack in progress. It survives a counter-attack, because
    /// BeenAttecked passes it back into Attack, and it is cleared after it fires once.
    /// </summary>
    public StatusCallback attackCallback;
    #endregion

    #region Private Field

    /// <summary>
    /// Seconds since the last shadow, counted only while speedUpHero is above 1.
    /// </summary>
    private float shadowTime;
    #endregion

    #region Property

    public override statusEnum MonStatus
    {
        get
        {
            return _monStatus;
        }
        set
        {
            // Leaving StandBy clears every queued animation on this object, which stops the
            // standby sprite animation. Switching between any other states leaves running
            // animations alone.
            if (_monStatus == statusEnum.StandBy && value != statusEnum.StandBy)
            {
                AnimCommon.GetAnim(gameObject).ClearAnim();
            }
            _monStatus = value;
        }
    }
    #endregion

    #region Public Func

    public override void Born(StatusCallback callback = null)
    {
        MonStatus = statusEnum.Borning;
        AnimCommon.GetAnim(gameObject).AddAnimAlpah(new Color(1, 1, 1, 1), 1, (a) =>
        {
            if (callback != null)
            {
                if (callback(this) && MonStatus == statusEnum.Borning)
                {
                    MonStatus = statusEnum.Normal;
                }
            }
            else if (MonStatus == statusEnum.Borning)
            {
                MonStatus = statusEnum.Normal;
            }
        });
        // The CanvasGroup stops the hero's graphic from taking UI raycasts, so taps pass through
        // it. Unlike the base Born, this override does not start Standby after the fade-in.
        gameObject.AddComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public override void Moving(GameObject targetPos, StatusCallback callback = null)
    {
        MonStatus = statusEnum.Moving;
        // Speed is the master Speed × speedData.sm × speedUpHero × (2 if a target was tapped). For
        // example, 4 × 1 × 2 × 2 = 16. The (280, -50) vector sits where the base class passes
        // Vector2.zero, which sets the hero's end point relative to the target.
        AnimCommon.GetAnim(gameObject).AddAnimPos(targetPos.transform, new Vector2(280, -50), MasterTableBase<MasterHeroe>.instatnce.AllDic[RefManager.player.heroID.ToString()].Speed * RefManager.player.speedData.sm * RefManager.battleManager.speedUpHero * (targetBeenClick ? 2 : 1), (a) =>
        {
            if (callback == null || callback(this))
            {
                if (MonStatus == statusEnum.Moving)
                {
                    MonStatus = statusEnum.Normal;
                }
            }
        });
    }

    public override void Moving(Vector2 targetPos, StatusCallback callback = null)
    {
        MonStatus = statusEnum.Moving;
        // Unlike the GameObject overload, this one uses the master Speed alone, with no player,
        // speed-up or click multipliers.
        AnimCommon.GetAnim(gameObject).AddAnimPos(targetPos, MasterTableBase<MasterHeroe>.instatnce.AllDic[RefManager.player.heroID.ToString()].Speed, (a) =>
        {
            if (callback != null)
            {
                if (callback(this) && MonStatus == statusEnum.Moving)
                {
                    MonStatus = statusEnum.Normal;
                }
            }
            else if (MonStatus == statusEnum.Moving)
            {
                MonStatus = statusEnum.Normal;
            }
        });
    }


    void Update()
    {
        // Compares the icon name every frame, so a change of player.heroID swaps the hero's image
        // on the next frame at full opacity.
        if (!_sprite.Equals(ResourceManager.GetHeroIcon(RefManager.player.heroID.ToString())))
        {
            _sprite = ResourceManager.GetHeroIcon(RefManager.player.heroID.ToString());
            ChangeImage(_sprite, new Color(1, 1, 1, 1));
        }
        if (RefManager.battleManager.speedUpHero > 1)
        {
            shadowTime += Time.deltaTime;
            // Resetting to 0 drops the overshoot. At 0.016 s per frame, a shadow appears every 19
            // frames, which is 0.304 s.
            if (shadowTime > 0.3f)
            {
                CreateShadow();
                shadowTime = 0;
            }
        }
    }
    private void throwObject()
    {
    }
    /// <summary>
    /// このメソッドはヒーローがroom内にいる時、モンスターが攻撃したらメソッドをコールする<br />
    /// This method called when hero's location is same as monster's
    /// </summary>
    /// <param name="attacker">attacker, who attack hero</param>
    /// <returns></returns>
    public override bool BeenAttecked(VallevelCommon attacker)
    { 
        AnimCommon.GetAnim(gameObject).AddAnimShake(6, 0.02f, Vector2.right * 8, (a) =>
        {
            Attack(attacker,1, attackCallback);
        });
        
        // Returning false tells an attacking Heroes.Attack that the hit is not finished, so its
        // callback does not run and its status stays Attacking. The shake's completion starts the
        // hero's counter-attack instead.
        return false;
    }

    public void Attack(VallevelCommon vallevel,int attackCount=1, StatusCallback callback = null)
    {
        //SEで攻撃を
        _vallevelTarget = vallevel;
        targetBeenClick = false;
        MonStatus = statusEnum.Attacking;
        // The type test is false for a null target, so the hit sound plays only for a real target
        // and only when the battle is not hidden.
        if (_vallevelTarget is VallevelCommon && !RefManager.battleManager.isHide())
        {
            RefManager.audioManager.PlaySEAudio(AudioManager.attackMonSE, false);
        }
        attackCallback = callback;
        AnimCommon.GetAnim(gameObject).AddAnimSprite(ResourceManager.GetHeroAttackPath(RefManager.player.heroData.ID, RefManager.player.heroData.AttackIconCount), 0.3f, attackCount, (a) =>
        {
            // With a single attack loop, the effect is created at completion. The second delegate
            // given to AddAnimSprite also creates effects.
            if (attackCount == 1)
            {
                CreateAttackAnim();
            }
            if (vallevel.BeenAttecked(this))
            {

                if (attackCallback != null)
                {
                    if (attackCallback(this) && MonStatus == statusEnum.Attacking)
                    {
                        MonStatus = statusEnum.Normal;
                    }
                    // Cleared after use so the same callback cannot fire for a later hit.
                    attackCallback = null;
                }
                else if (MonStatus == statusEnum.Attacking)
                {
                    MonStatus = statusEnum.Normal;
                }
            }
        }, (a) =>
        {
            CreateAttackAnim();
        });
    }

    void CreateAttackAnim()
    {
        if (_vallevelTarget == null) { return; }
        var img = RefManager.resourceManager.CreateGameObject<Image>("Vallevel/ef");
        img.sprite = RefManager.resourceManager.LoadLocalSprite("Vallevel/ef");
        Vector2 vec = _vallevelTarget.transform.localPosition;
        img.transform.localPosition = vec;
        img.transform.localScale = Vector3.one * 2;
        // With worldPositionStays false, the copied localPosition is kept as a local position
        // under the target's parent. The effect therefore lands on the target.
        img.transform.SetParent(_vallevelTarget.transform.parent, false);
        img.color = Color.white;
        AnimCommon.GetAnim(img.gameObject).AddAnimAlpah(new Color(1, 1, 1, 0), 0.5f, null);
        AnimCommon.GetAnim(img.gameObject).AddAnimScale(Vector3.one * 0.5f, 1f, (a) =>
        {
            // The effect fades out over 0.5 s while shrinking from scale 2 to 0.5 over 1 s. It is
            // destroyed when the shrink finishes.
            RefManager.resourceManager.DestroyGameObject(img.gameObject);
        });
    }
    
    /// <summary>
    /// Empty override, so tapping the hero neither sets targetBeenClick nor runs touchCallback.
    /// </summary>
    protected override void BtnClick()
    {
    }

    public override void Standby()
    {
        // The guard keeps repeated calls from queueing the standby animation again.
        if (MonStatus != statusEnum.StandBy)
        {
            MonStatus = statusEnum.StandBy;
            AnimCommon.GetAnim(gameObject).AddAnimSprite(ResourceManager.GetHeroStandby(RefManager.player.heroData.ID), 0.8f, 0, null);
        }

    }

    public void StandbyImme()
    {
        MonStatus = statusEnum.StandBy;
        // Setting StandBy from another state does not clear animations, and setting it again while
        // already in StandBy does not either. This explicit clear drops whatever was running
        // before standby starts.
        AnimCommon.GetAnim(gameObject).ClearAnim();
        AnimCommon.GetAnim(gameObject).AddAnimSprite(ResourceManager.GetHeroStandby(RefManager.player.heroData.ID), 0.8f, 0, null);
    }

    public void CreateShadow()
    {
        var img = RefManager.resourceManager.CreateGameObject<Image>("HeroShadow");
        img.sprite = RefManager.resourceManager.LoadLocalSprite(_sprite);
        img.transform.localPosition = transform.localPosition;
        img.transform.SetParent(transform.parent, false);
        // One sibling index below the hero draws the shadow just behind it.
        img.transform.SetSiblingIndex(transform.GetSiblingIndex()-1);
        img.color = Color.white;
        AnimCommon.GetAnim(img.gameObject).AddAnimAlpah(new Color(1, 1, 1, 0), 2f, (a) =>
        {
            RefManager.resourceManager.DestroyGameObject(img.gameObject);
        });
        // The shadow is sized to _spriteSize, matching the hero's sizing in the base class Start.
        img.GetComponent<RectTransform>().sizeDelta = _spriteSize;
    }
    #endregion
}
