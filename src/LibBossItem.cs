/*
 * Shows one library entry as an optional sprite and a text label, and forwards a button press to a
 * callback with itemData. InitData sets the visuals and enables the button only when a callback is
 * given; the handler registered in Start plays the button sound before invoking the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Scripts.Manager;

public class LibBossItem : MonoBehaviour {
    public Text libBossItemTxt;
    public Image libBossItemImg;
    public DelegateDef.ScrollItemClick scorllItemClick;
    public object itemData;

    void Start()
    {
        RefManager.actionManager.ButtonClick(SelfOnClick, this.GetComponent<Button>());
    }

    public void InitData(string img, string text, DelegateDef.ScrollItemClick callback = null)
    {
        // A null or empty image name hides the image instead of loading a sprite.
        if (!string.IsNullOrEmpty(img))
        {
            libBossItemImg.sprite = RefManager.resourceManager.LoadLocalSprite(img);
            libBossItemImg.gameObject.SetActive(true);
        }
        else
        {
            libBossItemImg.gameObject.SetActive(false);
        }
        libBossItemTxt.text = text;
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
}
