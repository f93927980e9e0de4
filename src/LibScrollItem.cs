/*
 * A clickable scroll entry that shows a tinted sprite and passes its itemData to a callback when
 * pressed. InitData stores the data, sets sprite and color, then sizes the image, and enables the
 * button only when a callback is given. For MasterHeroe data the image size and offset come from a
 * per-ID table; for any other data the caller's size is used.
 */
using UnityEngine;
using UnityEngine.UI;
using Scripts.Manager;

public class LibScrollItem : MonoBehaviour {

    public Image itemImg;
    public DelegateDef.ScrollItemClick scorllItemClick;
    public object itemData;

    void Start()
    {
        RefManager.actionManager.ButtonClick(SelfOnClick, this.GetComponent<Button>());
    }

    public void InitData(object itemData, Sprite img, Color spriteColor, Vector2 imgSize, DelegateDef.ScrollItemClick callback = null)
    {
        // Stored before ChangeSize runs, because ChangeSize reads itemData to pick the hero
        // layout.
        this.itemData = itemData;
        itemImg.sprite = img;
        itemImg.color = spriteColor;
        ChangeSize(imgSize);
        scorllItemClick = callback;
        if (callback == null)
        {
            this.GetComponent<Button>().interactable = false;
        }
        else
        {
            this.GetComponent<Button>().interactable = true;
        }
    }

    void SelfOnClick()
    {
        RefManager.audioManager.PlaySEAudio(AudioManager.buttonSE, false);
        if (scorllItemClick != null)
        {
            scorllItemClick(itemData);
        }
    }

    /// <summary>
    /// Hero IDs "1" to "8" get fixed sizes and anchored offsets. A hero ID outside that set leaves
    /// the rect untouched, and the vec argument is ignored for every listed ID except "8".
    /// </summary>
    void ChangeSize(Vector2 vec)
    {
        RectTransform rect = itemImg.gameObject.GetComponent<RectTransform>();
        if (itemData is MasterHeroe)
        {
            switch ((itemData as MasterHeroe).ID)
            {
                case "1":
                    rect.sizeDelta = new Vector2(400, 400);
                    rect.anchoredPosition = Vector2.zero;
                    break;
                case "2":
                    rect.sizeDelta = new Vector2(400, 400);
                    rect.anchoredPosition = new Vector2(0,67);
                    break;
                case "3":
                    rect.sizeDelta = new Vector2(300, 300);
                    rect.anchoredPosition = new Vector2(0, 24);
                    break;
                case "4":
                    rect.sizeDelta = new Vector2(300, 300);
                    rect.anchoredPosition = new Vector2(0, 0);
                    break;
                case "5":
                    rect.sizeDelta = new Vector2(350, 350);
                    rect.anchoredPosition = new Vector2(0, 0);
                    break;
                case "6":
                    rect.sizeDelta = new Vector2(400, 400);
                    rect.anchoredPosition = new Vector2(0, 0);
                    break;
                case "7":
                    rect.sizeDelta = new Vector2(300, 300);
                    rect.anchoredPosition = new Vector2(0, 24);
                    break;
                case "8":
                    // A zero vector means no size was requested, so "8" falls back to 400x400; a
                    // request of (250,250) is applied as given.
                    if (vec != Vector2.zero)
                    {
                        rect.sizeDelta = vec;
                    }
                    else
                    {
                        rect.sizeDelta = new Vector2(400, 400);
                    }
                    rect.anchoredPosition = new Vector2(0, 0);
                    break;
            }
        }
        else
        {
            // Non-hero data takes the requested size as is, including Vector2.zero, and keeps its
            // current position.
            rect.sizeDelta = vec;
        }
    }
}
