/*
 * Shows a series of tutorial texts one page at a time in an overlay placed over the body. InitData
 * queues the pages and shows the first. Each press of skipBtn calls ShowNext, and after the last
 * page the next press runs the callback and hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Scripts.Manager;

namespace Scripts.Home.Tutorial
{
    public class TutorialText : MonoBehaviour
    {
        public Text descTxt;
        public Button skipBtn;
        public ScrollRect scrollRect;
        public delegate void SkipCallback();
        private SkipCallback skipCallback;
        private List<string> texts = new List<string>();

        public static TutorialText Create()
        {
            // The wrapper is a sibling of body with the same anchored position and is drawn after
            // it, so the text covers the body area.
            RectTransform rt = RefManager.resourceManager.CreateGameObject<RectTransform>("tutorial");
            rt.SetParent(RefManager.body.transform.parent, false);
            rt.sizeDelta = new Vector2(1242, 1312);
            rt.anchoredPosition = RefManager.body.GetComponent<RectTransform>().anchoredPosition;
            rt.SetAsLastSibling();
            TutorialText tt = RefManager.resourceManager.LoadPrefab<TutorialText>("Tutorial");
            tt.transform.SetParent(rt.transform, false);
            return tt;
        }

        public void InitData(SkipCallback callback, params string[] t)
        {
            gameObject.SetActive(true);
            texts.Clear();
            texts.AddRange(t);
            skipCallback = callback;
            // If no strings are given, ShowNext goes straight to SkipBtnOnClick, so the callback
            // runs and the panel hides inside InitData itself.
            ShowNext();
            transform.SetAsLastSibling();
        }

        public void ShowNext()
        {
            if (texts.Count > 0)
            {
                descTxt.text = texts[0];
                texts.RemoveAt(0);
                // Width is fixed at 1100 and height follows the new text, so the scroll rect's
                // content fits the page.
                descTxt.GetComponent<RectTransform>().sizeDelta = new Vector2(1100, descTxt.preferredHeight);
            }
            else
            {
                SkipBtnOnClick();
            }
        }

        private void Awake()
        {
            skipBtn.onClick.AddListener(ShowNext);
        }

        /// <summary>让教程失效.</summary>
        public void SkipBtnOnClick()
        {
            if (skipCallback != null)
            {
                skipCallback.Invoke();
            }
            gameObject.SetActive(false);
        }
    }
}
