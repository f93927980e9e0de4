/*
 * Schedules local notifications by simulating the next 25 hours. InitPush clears earlier
 * notifications and, when asked, steps the loaded player through 100 fifteen-minute steps, adding
 * level-up, death-count and item notices at matching steps. It then stores the per-step boss
 * results on RefManager.player and schedules the two soonest event timers. The string constants
 * double as notification ids through int.Parse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Scripts.Manager
{
	public class PushManager
	{
        public PushManager()
        { }
		public static string LevelUpID = "10001";
		public static string EventID1 = "10011";
		public static string EventID2 = "10012";
		public static string DeathCount = "10021";
		public static string ItemID1 = "10031";
		public static string ItemID2 = "10032";

		/// <summary>
		/// Joins the ids with underscores: "10001_10011_10012_10021_10031_10032".
		/// </summary>
		public static string AllEventStr(){
			return LevelUpID + "_" + EventID1 + "_" + EventID2 + "_" + DeathCount + "_" + ItemID1 + "_" + ItemID2;
		}

		public static void InitPush(bool pushOpen = false){
			SDKTool.Instance.RemoveLocalNotification ();

			if (!pushOpen) {
				return;
			}

			PlayerDataLogic player = PlayerDataLogic.Load();
			player.needRefrashHeader = false;
			DateTime allTime = System.DateTime.Now;
			int levelUpCount = 0;
			bool getItemCondition = false;
			List<bool> bossIsWins = new List<bool> ();
			DateTime lastTime = new DateTime ();
			for(int past = 0;past < 100;past++){
				allTime = allTime.AddMinutes (15);

				float expTemp = RefManager.battleManager.MonsterCalcLogic (15 * 60);
				// levelUpCount caps level-up notices at one. Once it reaches 1 this loop no longer
				// runs, so later steps add no experience.
				while (expTemp > 0 && levelUpCount < 1) {
					expTemp = player.AddExp (expTemp);
					if (player.CanLevelUp ()) {
						if (player.heroID >= player.maxHisID) {
							levelUpCount++;
							SDKTool.Instance.AddNotification (RefManager.lanManager.Text (LanguageJP.LevelUpID),
								(allTime - DateTime.Now).TotalSeconds,int.Parse(LevelUpID));
						}
						player.LevelUp ();
					} else {
						expTemp = 0;
					}
				}
				MasterEvent bossAppearEvent = RefManager.battleManager.GetFGBossLogicEvent ();
				PlayerDataLogic.BossAppear appear = BattleManager.TriggerEventNoPopup (bossAppearEvent, allTime, 1, true, player);

				if (player.deadCount == 300 && !appear.isWin) {
					SDKTool.Instance.AddNotification (string.Format(RefManager.lanManager.Text (LanguageJP.DeathCount),player.deadCount), 
						(allTime - DateTime.Now).TotalSeconds, int.Parse(DeathCount));
				}

				if (player.handleItem.ContainsKey ("1") && player.handleItem ["1"] == 1) {
					SDKTool.Instance.AddNotification (
						RefManager.lanManager.Text (LanguageJP.ItemID1), (allTime - DateTime.Now).TotalSeconds,int.Parse(ItemID1)
					);
				}
				if (!getItemCondition) {
					// Random.Range with int arguments excludes 100, so values 11 to 99 pass,
					// giving 89 chances in 100 on a step that was not a win.
					if (UnityEngine.Random.Range (0, 100) > 10 && !appear.isWin) {
						SDKTool.Instance.AddNotification (
							RefManager.lanManager.Text (LanguageJP.ItemID2), (allTime - DateTime.Now).TotalSeconds,int.Parse(ItemID2)
						);
						getItemCondition = true;
					}
				}
				if (!appear.isWin) {
					// Remembers the latest step on which the boss was not beaten; it is the
					// fallback time for the item notice below.
					lastTime = allTime;
				}

				bossIsWins.Add (appear.isWin);
			}

			if (!getItemCondition) {
				SDKTool.Instance.AddNotification (
					RefManager.lanManager.Text (LanguageJP.ItemID2), (lastTime - DateTime.Now).TotalSeconds,int.Parse(ItemID2)
				);
			}

			// Appends one result per step, 100 in all, to RefManager.player's list before saving.
			RefManager.player.futureBossPro.AddRange (bossIsWins);
			RefManager.player.Save();

			var unlockEvents = player.unlockEvent;
			List<int> minSeconds = new List<int> ();
			foreach (string eventId in unlockEvents) {
				int freSecond = player.CanFireEvent (eventId,MasterTableBase<MasterEvent>.instatnce.AllDic[eventId].ProcessTime);
				if (freSecond > 0) {
					minSeconds.Add (freSecond);
				}
			}
			// An ascending sort puts the soonest first: [300, 60, 1200] becomes [60, 300, 1200],
			// so 60 s goes to EventID1 and 300 s to EventID2.
			minSeconds.Sort();
			if (minSeconds.Count > 0) {
				SDKTool.Instance.AddNotification(
					RefManager.lanManager.Text (LanguageJP.EventID), minSeconds [0], int.Parse(EventID1)
				);
				minSeconds.RemoveAt (0);
			}
			if (minSeconds.Count > 0) {
				SDKTool.Instance.AddNotification(
					RefManager.lanManager.Text (LanguageJP.EventID), minSeconds [0], int.Parse(EventID2)
				);
				minSeconds.RemoveAt (0);
			}
		}
    }
}
