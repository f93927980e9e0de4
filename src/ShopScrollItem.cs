/*
 * A card in a scroll list that shows an icon, a tint, a name and an optional marker. A tap plays
 * the button sound, hides the marker and passes itemData to the callback given in InitData.
 */
using UnityEngine;
using UnityEngine.UI;
using Scripts.Manager;

/// <summary>
/// ショップスクロールカード.
/// </summary>
public class ShopScrollItem : MonoBehaviour
{
    public Image itemImg;
    public Text itemNameTxt;
    public Image itemAbleImg;
    /// <summary>
    /// Set by the creator after InitData and passed unchanged to the click callback.
    /// </summary>
    public object itemData;
    public DelegateDef.ScrollItemClick scorllItemClick;

    private void Awake()
    {
        // Registered through ActionManager, so taps obey its allow lists.
        RefManager.actionManager.ButtonClick(SelfOnClick, GetComponent<Button>());
    }

    public void InitData(string img, Color imgColor, string name, bool showAbleImg, DelegateDef.ScrollItemClick scorllItemClick = null)
    {
        itemImg.sprite = RefManager.resourceManager.LoadLocalSprite(img);
        itemImg.color = imgColor;
        itemNameTxt.text = name;
        this.scorllItemClick = scorllItemClick;
        // Without a callback the button is made non-interactive, so the card only displays.
        if (scorllItemClick == null)
        {
            GetComponent<Button>().interactable = false;
        }
        else
        {
            GetComponent<Button>().interactable = true;
        }
        itemAbleImg.gameObject.SetActive(showAbleImg);
    }

    /// <summary>
    /// Same as the string overload, except the sprite is passed in rather than loaded by path.
    /// </summary>
    public void InitData(Sprite img, Color imgColor, string name, bool showAbleImg, DelegateDef.ScrollItemClick scorllItemClick = null)
    {
        itemImg.sprite = img;
        itemImg.color = imgColor;
        itemNameTxt.text = name;
        this.scorllItemClick = scorllItemClick;
        if (scorllItemClick == null)
        {
            GetComponent<Button>().interactable = false;
        }
        else
        {
            GetComponent<Button>().interactable = true;
        }
        itemAbleImg.gameObject.SetActive(showAbleImg);
    }

    private void SelfOnClick()
    {
        RefManager.audioManager.PlaySEAudio(AudioManager.buttonSE);
        // The marker stays hidden until the next InitData call shows it again.
        itemAbleImg.gameObject.SetActive(false);
        if (scorllItemClick != null)
        {
            scorllItemClick(itemData);
        }
    }
}
