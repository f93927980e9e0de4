/*
 * One row in the event list: an optional tinted boss sprite, the event name and a formatted
 * probability text, plus a click that forwards itemData to a callback. The button is interactable
 * only when InitData receives a callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Scripts.Manager;

namespace Scripts.Home.Event
{
    public class EventScrollItem : MonoBehaviour
    {
        public Image itemImg;
        public Text itemProTxt;
        public Text itemNameTxt;
        public object itemData;
        public DelegateDef.ScrollItemClick scorllItemClick;

        void Awake()
        {
            RefManager.actionManager.ButtonClick(SelfOnClick, this.GetComponent<Button>());
        }

        public void InitData(string img, Color imgColor, string name, string pro, DelegateDef.ScrollItemClick scorllItemClick = null)
        {
            if (!string.IsNullOrEmpty(img))
            {
                itemImg.sprite = RefManager.resourceManager.LoadLocalSprite(img);
                itemImg.gameObject.SetActive(true);
            }
            else
            {
                itemImg.gameObject.SetActive(false);
            }
            // The tint is applied even when the image is hidden.
            itemImg.color = imgColor;
            itemNameTxt.text = name;
            // The probability is inserted into the format string first, and the formatted result
            // is then passed to the language lookup.
            itemProTxt.text = RefManager.lanManager.Text(string.Format(LanguageJP.Event_Item_Pro_Txt, pro));
            this.scorllItemClick = scorllItemClick;

            if (scorllItemClick == null)
            {
                this.GetComponent<Button>().interactable = false;
            }
            else
            {
                this.GetComponent<Button>().interactable = true;
            }
        }

        public void SelfOnClick()
        {
            RefManager.audioManager.PlaySEAudio(AudioManager.buttonSE, false);
            if (scorllItemClick != null)
            {
                scorllItemClick(itemData);
            }
        }
    }
}
