/*
 * Runs startup as a state machine that does at most one step per frame. Each step advances by
 * calling StepOver, so the order is master data, player data, main scene, home page, boss check,
 * then battle. The object survives the scene load, so the sequence carries on in the new scene
 * while a loading label animates.
 */
using System;
using UnityEngine;
using Scripts.Home.PopContent;
using Scripts.Home;

namespace Scripts.Manager
{
	public class LoadManager:MonoBehaviour
	{
		//加载状态
		private enum LoadStep
		{
			Awake = 0,
			Start,
			LoadMasterData,
			InstancePlayerData,
			LoadMainScene,
			ShowHomePage,
			CheckBossApps,
			StartBattle
		}

		//加载文字
		public UnityEngine.UI.Text loadingTxt;

		//加载状态
		private LoadStep _currentStep;
		/// <summary>
		/// _currentStep starts at Awake (0) and _nextStep at Start, so the first Update sees them
		/// differ and runs Start.
		/// </summary>
		private LoadStep _nextStep = LoadStep.Start;

		void Awake()
		{
			SDKTool.Instance.Init();

			RefManager.loadManager = this;
			UnityEngine.Application.targetFrameRate = 60;

			DontDestroyOnLoad (gameObject);
			Application.runInBackground = true;
			ZucksAdNetworkPlugin.SetMediaId("YOUR_ZUCKS_MEDIA_ID");

			System.Environment.SetEnvironmentVariable ("MONO_REFLECTION_SERIALIZER", "yes");
		}

		private int loadingTxtCount;
		private float loadingTimeCount;
		void Update()
		{
			loadingTimeCount += Time.deltaTime;
			if (loadingTxt != null && loadingTimeCount > 0.5f) {
				loadingTimeCount = 0;
				// Every half second the dot count steps 1, 2, 3, 0, giving "LOADING.",
				// "LOADING..", "LOADING..." and then "LOADING" again.
				loadingTxtCount++;
				if (loadingTxtCount > 3) {
					loadingTxtCount = 0;
				}
				System.String theStr = "LOADING";
				for (int i = 0; i < loadingTxtCount; i++) {
					theStr += ".";
				}
				loadingTxt.text = theStr;
			}

			// Runs at most one step per frame, and only when a step has advanced _nextStep since
			// the last frame, or when ShowHomePage is still waiting for the footer.
			if (_currentStep != _nextStep || _nextStep == LoadStep.ShowHomePage) {
				_currentStep = _nextStep;
				switch (_currentStep) {
				case LoadStep.Start:
					StepOver ();
					break;
				case LoadStep.LoadMasterData:
					RefManager.masterDataManager.InitData ();
					StepOver ();
					break;
				case LoadStep.InstancePlayerData:
					RefManager.player = PlayerDataLogic.Load ();
					StepOver ();
					break;
				case LoadStep.LoadMainScene:
					if (!Application.loadedLevelName.Equals("Main")) {
						// The level load takes effect later, so the next step can run before the
						// scene's objects exist. That is why ShowHomePage waits for
						// RefManager.footer.
						Application.LoadLevel ("Main");
					}
					StepOver ();
					break;
				case LoadStep.ShowHomePage:
					if (RefManager.footer != null) {
						RefManager.footer.homePageBtnOnClick(false);
						StepOver ();
					}
					// This call repeats on every frame the step is retried, including the frame on
					// which it advances.
					RefManager.header.InitData ();
					break;
				case LoadStep.CheckBossApps:
					if (RefManager.tutorialManager.TutorialOver()) {
						RefManager.footer.HideLoadingPage ();
						string bossSummary = RefManager.battleManager.BGBossCalc ();
						if (!string.IsNullOrEmpty (bossSummary)) {
							// While this popup is open the step does not advance; only the OK
							// callback calls StepOver, so battle starts after the popup is
							// dismissed.
							RefManager.pageManager.PushPopupPage (RefManager.lanManager.Text (LanguageJP.Popup_Boss_Appeared_Txt), bossSummary, () => {
								RefManager.header.InitData ();
								StepOver ();
							}, "OK");
							RefManager.tutorialManager.TutorialPlusOver();
						}else{
							StepOver ();
						}
					} else {
						StepOver ();
					}
					break;
				case LoadStep.StartBattle:
					RefManager.battleManager.StartBattle ();
					StepOver ();
					break;
				}
			}

		}

		private void StepOver()
		{
			// After StartBattle this gives a value beyond the enum that matches no case, so the
			// sequence stops.
			_nextStep = _nextStep + 1;
		}
	}
}
