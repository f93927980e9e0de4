/*
 * Static registry of managers, home-screen parts and player data. Components set their own field
 * in Awake and others read it, so a field is null until its owner has woken. LoadManager sets
 * player.
 */
using UnityEngine;
using Scripts.Home.Librarys;
using Scripts.Manager;

namespace Scripts.Manager
{
	public class RefManager
	{
		public static Scripts.Home.Footer footer;
		public static Scripts.Home.Body body;
		public static Scripts.Home.Header header;
		public static Scripts.Home.Librarys.LibraryPage libPage;

		public static ResourceManager resourceManager;
		public static LoadManager loadManager;
		public static PageManager pageManager;
		public static AudioManager audioManager;
		public static LanManager lanManager;
		public static MasterDataManager masterDataManager;
		public static BattleManager battleManager;
		public static TutorialManager tutorialManager;
		public static ActionManager actionManager;

		public static PlayerDataLogic player;
	}
}
