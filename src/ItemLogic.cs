/*
 * A Unity UI item that, after InitData, places itself at a start position, shows a sprite on its
 * Button and drifts to a random height. Clicking it reports itself through touchCallback, then
 * hands the object to the resource manager to destroy. InitData must run before Start, which reads
 * the stored sprite and position.
 */
using UnityEngine;
using UnityEngine.UI;
using Scripts.Manager;


/// <summary>
/// 아이템 관리 객체
/// </summary>
public class ItemLogic : MonoBehaviour
{
    protected string _sprite;
    protected Vector2 _startVec;    // 초기 생성 위치

    protected MasterItem masterData;
    protected Button _btn;

    public delegate void TouchCallback(ItemLogic logic);
    public TouchCallback touchCallback;

    public virtual void InitData(string spriteName, Vector2 startVec, MasterItem master, TouchCallback callback)
    {
        _sprite = spriteName;
        this._startVec = startVec;
        masterData = master;
        touchCallback = callback;
    }

    protected virtual void Start()
    {
		_btn = GetComponent<Button>();
        if (gameObject.GetComponent<Image>() == null)
		{
			// ChangeImage writes through _btn.image, so a missing Image is added and set as the
			// button's graphic.
			_btn.image = gameObject.AddComponent<Image>();
		}
        RefManager.actionManager.ButtonClick(delegate{ BtnClick(); }, _btn);
	
        transform.localPosition = _startVec;
		
		ChangeImage(_sprite, new Color(1, 1, 1, 1));
        Moving();
	}

    /// <summary>
    /// 아이템 원위치(돌리기전 위치) 시키기
    /// </summary>
    public void Refresh()
    {
        // Resets to zero, not to _startVec, and clears any running animation.
        transform.localPosition = Vector2.zero;
        AnimCommon.GetAnim(gameObject).ClearAnim();
    }

    static AnimCommon.AnimCallback av;
    public void BtnClick()
    {
        // Runs before destruction, so the receiver still gets a live object.
        if (touchCallback != null) touchCallback(this);

        RefManager.resourceManager.DestroyGameObject(gameObject, false);
    }

    /// <summary>
    /// 이미지 교체
    /// </summary>
    /// <param name="spriteName">스프라이트 이름</param>
    /// <param name="color">색상</param>
    public virtual void ChangeImage(string spriteName, Color color)
    {
        _sprite = spriteName;
		_btn.image.sprite = RefManager.resourceManager.LoadLocalSprite(_sprite);
		_btn.image.color = color;
        _btn.image.preserveAspect = true;
        // Sets a fixed scale of 2, so repeated calls don't compound.
        _btn.transform.localScale = 2 * Vector3.one;
    }

    public virtual void Moving()
    {
        // Keeps x and picks an integer y from -500 up to 399, reached over 4 seconds.
        AnimCommon.GetAnim(gameObject).AddAnimPos(new Vector2(gameObject.transform.localPosition.x, Random.Range(-500, 400)), 4f, delegate (AnimCommon.AnimType a) { });
    }
	
}
