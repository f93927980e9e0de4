/*
 * Shows a tutorial pointer on the main screen: a finger glides back to its starting spot, then an
 * effect image grows, and the cycle repeats, driven by Update. Create parents the prefab under the
 * object tagged MainScreen, and InitData shows it at a given position above its siblings.
 */
using UnityEngine;
using Scripts.Manager;

namespace Scripts.Home.Tutorial
{
    public class TutorialSign : MonoBehaviour
    {
        public RectTransform fingerRect;
        public GameObject effectRect;
        private ClickCallback clickCallback;
        private Vector2 fingerOrg;
        private float effectScale = 0.5f;

        public delegate void ClickCallback();

        public static TutorialSign Create()
        {
            TutorialSign tutorialSign = RefManager.resourceManager.LoadPrefab<TutorialSign>("TutorialSign");
            tutorialSign.transform.SetParent(GameObject.FindGameObjectWithTag("MainScreen").transform, false);
            return tutorialSign;
        }

        public void InitData(Vector2 vec)
        {
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            GetComponent<RectTransform>().anchoredPosition = vec;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void Awake()
        {
            // The finger's design-time position is the target that every cycle returns to.
            fingerOrg = fingerRect.anchoredPosition;
        }

        private void Update()
        {
            // While the effect is hidden, the finger moves 1 unit per frame toward its origin, and
            // on arrival the effect starts at scale 0.5. The effect then grows by 0.05 per frame,
            // about 30 frames from 0.5 to 2, before it hides and the finger jumps to (80, -45) to
            // slide back again.
            if (!effectRect.activeSelf && fingerRect.anchoredPosition == fingerOrg)
            {
                effectRect.SetActive(true);
                effectRect.transform.localScale = Vector3.one * 0.5f;
            }
            else if (!effectRect.gameObject.activeSelf)
            {
                fingerRect.anchoredPosition = Vector2.MoveTowards(fingerRect.anchoredPosition, fingerOrg, 1);
            }
            if (effectRect.gameObject.activeSelf && effectScale < 2)
            {
                effectScale += 0.05f;
                effectRect.transform.localScale = effectScale * Vector3.one;
            }
            else if (effectRect.gameObject.activeSelf && effectScale >= 2)
            {
                effectRect.gameObject.SetActive(false);
                effectScale = 0.5f;
                fingerRect.anchoredPosition = new Vector2(80, -45);
            }
        }
    }
}
