/*
 * Top bar that shows the player's experience, rank, points and a count-based name. InitData
 * refreshes it once per second through InvokeRepeating, which is started from Awake; Awake also
 * registers the bar in RefManager.header.
 */
using UnityEngine;
using UnityEngine.UI;
using Scripts.Manager;

namespace Scripts.Home
{
    public class Header : MonoBehaviour
    {
        public RectTransform headerExpImg;
        public RectTransform headerCoinImg;
        public Text headerNameTxt;
        public Text headerRankTxt;
        public Text headerExpTxt;
        public Text headerPointTxt;
        public Text debugTxt;

        void Awake()
        {
            RefManager.header = this;
            debugTxt.gameObject.SetActive(false);
            InvokeRepeating("InitData", 0f, 1f);
        }

        public void ChangeHeaderName(string str)
        {
        }

        void Update()
        {

        }

        public void InitData()
        {
            // Skips refreshes until a player exists.
            if (RefManager.player == null) return;

            headerExpTxt.text = ((int)RefManager.player.exp).ToString() + "/" + RefManager.player.expMax.ToString();
            headerRankTxt.text = RefManager.lanManager.Text(LanguageJP.Header_Rank_Txt) + RefManager.player.rank;
            headerPointTxt.text = RefManager.player.point.ToString() + "G";
            // Keeps the coin icon to the left of the point text; a text width of 120 puts it at x
            // -200.
            headerCoinImg.anchoredPosition = new Vector3(-80 - headerPointTxt.preferredWidth, -31, 0);
            headerNameTxt.text = string.Format(RefManager.lanManager.Text(LanguageJP.Header_CountName_Txt), (RefManager.player.deadCount + 1).ToString());
            // The bar is 1195 wide when full, so exp 50 of expMax 200 gives a width of about 299.
            headerExpImg.sizeDelta = new Vector2(1195 * RefManager.player.exp / RefManager.player.expMax, 60);
        }
    }
}
