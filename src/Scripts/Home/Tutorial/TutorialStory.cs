/*
 * Loads the story prefab, attaches it under the object tagged MainScreen while keeping its local
 * layout, and InitData sets the single text it displays.
 */
using UnityEngine;
using UnityEngine.UI;
using Scripts.Manager;

namespace Scripts.Home.Tutorial
{
    public class TutorialStory : MonoBehaviour
    {
        public Text descTxt;

        public static TutorialStory Create()
        {
            TutorialStory tutorialStory = RefManager.resourceManager.LoadPrefab<TutorialStory>("Tutorial_Story");
            tutorialStory.transform.SetParent(GameObject.FindGameObjectWithTag("MainScreen").transform, false);
            return tutorialStory;
        }

        public void InitData(string txt)
        {
            descTxt.text = txt;
        }
    }
}
