/*
 * Base component for battle units such as monsters, and the parent of Heroes. InitData must run
 * before Start: it stores the sprite, start position, size, master data and button, and binds the
 * button's click. Start shows the sprite transparent, places and sizes it, then calls Born to fade
 * it in. Every action sets MonStatus and queues an AnimCommon animation. Its completion moves back
 * to Normal only when the status is unchanged and the optional StatusCallback returned true. Death
 * fades the object out, then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using Scripts.Manager;

public class VallevelCommon : MonoBehaviour
{
    #region Public Field
    /// <summary>
    /// Standby casts this to MasterMonster to find the standby sprite.
    /// </summary>
    public object masterData;
    public TouchCallback touchCallback;
    #endregion

    #region Protect Field
    protected statusEnum _monStatus;
    protected Button _btn;
    protected string _sprite;
    protected Vector2 _startVec;
    protected Vector2 _spriteSize;
    #endregion

    #region Private Field
    /// <summary>
    /// The unit last passed to Attack.
    /// </summary>
    public VallevelCommon _vallevelTarget;
    #endregion

    #region Property

    public Vector2 logicPosition
    {
        get
        {
            return transform.localPosition;
        }
        set
        {
            transform.localPosition = value;
        }
    }

    public virtual statusEnum MonStatus
    {
        get
        {
            return _monStatus;
        }
        set
        {
            _monStatus = value;
        }
    }
    #endregion

    #region Life Style

    protected virtual void Awake()
    {
    }

    public enum statusEnum
    {
        None,
        Borning,
        Normal,
        Moving,
        Rotating,
        Attacking,
        Deathing,
        StandBy
    }
    #endregion

    #region Public Func

    public virtual void InitData(string spriteName, Vector2 startVec, Vector2 spriteSize, object master, Button btn, TouchCallback callback)
    {
        _sprite = spriteName;
        _startVec = startVec;
        masterData = master;
        touchCallback = callback;
        _btn = btn;
        _spriteSize = spriteSize;
        RefManager.actionManager.ButtonClick(BtnClick, _btn);
    }

    protected virtual void Start()
    {
        // Starts fully transparent so Born's alpha animation can fade it in. This needs _btn to
        // have been set by InitData.
        ChangeImage(_sprite, new Color(1, 1, 1, 0));
        logicPosition = _startVec;
        // A zero size means the sprite's native size is used. Otherwise, the given size is applied
        // to the button's RectTransform.
        if (_spriteSize == Vector2.zero)
        {
            _btn.image.SetNativeSize();
        }
        else
        {
            _btn.GetComponent<RectTransform>().sizeDelta = _spriteSize;
        }
        Born();
        // Repeats the sizing 0.3 s later, called by name, so renaming AfterStart means changing
        // this string too.
        Invoke("AfterStart", 0.3f);
    }

    private void AfterStart()
    {
        if (_spriteSize == Vector2.zero)
        {
            _btn.image.SetNativeSize();
        }
        else
        {
            _btn.GetComponent<RectTransform>().sizeDelta = _spriteSize;
        }
    }

    /// <summary>
    /// Returning false keeps the unit in the status the action set, and true lets it return to
    /// Normal.
    /// </summary>
    public delegate bool StatusCallback(VallevelCommon vallevel);
    /// <summary>
    /// 出生
    /// </summary>
    public virtual void Born(StatusCallback callback = null)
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
            // Standby runs after every base fade-in, whatever the callback returned.
            Standby();
        });
    }


    public virtual void Standby()
    {
        AnimCommon.GetAnim(gameObject).AddAnimSprite(ResourceManager.GetMonsterStandby((masterData as MasterMonster).Icon), 0.8f, 0, null);
    }

    /// <summary>
    /// 攻撃
    /// </summary>
    public virtual void Attack(VallevelCommon vallevel, StatusCallback callback = null)
    {
        _vallevelTarget = vallevel;
        MonStatus = statusEnum.Attacking;
        // The base attack kills the target at once, with no animation, and runs the callback
        // synchronously.
        vallevel.Death();

        if (callback != null)
        {
            if (callback(this) && MonStatus == statusEnum.Attacking)
            {
                MonStatus = statusEnum.Normal;
            }
        }
        else if (MonStatus == statusEnum.Attacking)
        {
            MonStatus = statusEnum.Normal;
        }
    }
    /// <summary>
    /// 位置移動
    /// </summary>
    public virtual void Moving(Vector2 targetPos, StatusCallback callback = null)
    {
        MonStatus = statusEnum.Moving;
        // The base speeds are fixed: 4 for moves and 3 for rotations.
        AnimCommon.GetAnim(gameObject).AddAnimPos(targetPos, 4, (a) =>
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


    /// <summary>
    /// ゆくりで回す
    /// </summary>
    public virtual void Rotating(Vector3 targetRotate, StatusCallback callback = null)
    {
        MonStatus = statusEnum.Rotating;
        AnimCommon.GetAnim(gameObject).AddAnimRotate(targetRotate, 3, (a) =>
        {
            if (callback != null)
            {
                if (callback(this) && MonStatus == statusEnum.Rotating)
                {
                    MonStatus = statusEnum.Normal;
                }
            }
            else if (MonStatus == statusEnum.Rotating)
            {
                MonStatus = statusEnum.Normal;
            }
        });
    }
    /// <summary>
    /// 位置移動
    /// </summary>
    public virtual void Moving(GameObject targetPos, StatusCallback callback = null)
    {
        MonStatus = statusEnum.Moving;
        AnimCommon.GetAnim(gameObject).AddAnimPos(targetPos.transform, Vector2.zero, 4, (a) =>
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

    /// <summary>
    /// このメソッドはヒーローがroom内にいる時、モンスターが攻撃したらメソッドをコールする
    /// </summary>
    /// <param name="attacker">attacker, who attack hero</param>
    /// <returns></returns>
    public virtual bool BeenAttecked(VallevelCommon attacker)
    {
        // True means the hit lands. In Heroes.Attack this lets the completion callback run and the
        // status return to Normal.
        return true;
    }


    /// <summary>
    /// 消滅、殺す
    /// </summary>
    public virtual void Death(StatusCallback callback = null)
    {
        // The guard means a second Death call cannot queue another fade or run the callbacks
        // twice.
        if (MonStatus == statusEnum.Deathing)
        {
            return;
        }
        MonStatus = statusEnum.Deathing;
        AnimCommon.GetAnim(gameObject).AddAnimAlpah(new Color(1, 1, 1, 0), 1, (a) =>
        {
            if (callback != null)
            {
                callback(this);
            }
            if (deathCallback != null)
            {
                deathCallback(this);
            }
            // The per-call callback and deathCallback both run before the object is destroyed, and
            // their return values are ignored.
            RefManager.resourceManager.DestroyGameObject(gameObject);
        });
    }

    public StatusCallback deathCallback;
    public virtual void ChangeImage(string spriteName, Color color)
    {
        _sprite = spriteName;
        if (_btn.image == null)
        {
            // Adds an Image when the button has none, so sprite assignment always has a target.
            _btn.image = gameObject.AddComponent<Image>();
        }
        _btn.image.sprite = RefManager.resourceManager.LoadLocalSprite(_sprite);
        _btn.image.color = color;
        _btn.image.preserveAspect = true;
    }

    protected virtual void BtnClick()
    {
        if (MonStatus == statusEnum.Deathing)
        {
            return;
        }
        if (touchCallback != null)
        {
            // Marks the hero's next Moving(GameObject) as a double-speed move toward the tapped
            // unit. This only happens when a touchCallback exists and the unit is not dying.
            RefManager.battleManager.heroes.targetBeenClick = true;
            touchCallback(this);
        }
    }
    public delegate void TouchCallback(VallevelCommon vallevel);

    public bool beenClick;

    #endregion
}
