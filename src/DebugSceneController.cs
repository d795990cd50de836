/*
 * Debug screen whose buttons send grant and unlock requests to the SessionManager singleton and
 * write a confirmation to resultText only when each request's callback runs. Actions that take an
 * amount parse their InputField as an int and send the request only if parsing succeeds. Other
 * buttons flip a static fast-cooldown flag, toggle the FPS monitor, open a chapter's comic, return
 * to the world map, or switch the app language.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class DebugSceneController : SceneController
{
	public InputField arenaPointsAmountInput;
	public InputField coinsAmountInput;
	public InputField tokensAmountInput;
	public InputField nukesAmountInput;
	public InputField comicChapterId;
	public Text resultText;
	/// <summary>
	/// Static, so it outlives this scene and is readable without an instance; it stays false until
	/// ToogleFaskSkillCooldowns flips it.
	/// </summary>
	public static bool fastSkillCooldowns = false;

	private IEnumerator Start()
	{
		// Polls once per frame and finishes in the first frame the initialization state reads
		// OnlineReady.
		while (Singleton<InitializationManager>.instance.CurrentState != InitializationManager.State.OnlineReady)
		{
			yield return null;
		}
		yield break;
	}

	public void GiveAllHeroes()
	{
		Singleton<SessionManager>.instance.GiveAllHeroes((response) =>{ 
			resultText.text = "all heroes given!";
		});
	}

	public void ToogleFaskSkillCooldowns()
	{
		fastSkillCooldowns = !fastSkillCooldowns;
		// Runs after the flip, so any processing of the client data model that reads the flag sees
		// the new value.
		ClientDataModel.current.PostProcess();
		resultText.text = string.Format("Fast Skill Cooldownds set to : {0}", fastSkillCooldowns);
	}

	public void ToggleShowHideFps()
	{
		// ToggleActiveState returns the new state, so the label shows what the monitor is now, not
		// what it was.
		bool active = FPSMonitor.instance.ToggleActiveState();
		resultText.text = string.Format("FpsMonitor is now {0}", ((active) ? "active" : "innactive" ));
	}
	
	public void UnlockPveProgress()
	{
		Singleton<SessionManager>.instance.UnlockProgress((response) =>{ 
			resultText.text = string.Format("all pve stages unlocked given!");
		});
	}
	
	public void RankUpAllHeroes()
	{
		Singleton<SessionManager>.instance.RankUpAllHeroes((response) =>{ 
			resultText.text = string.Format("all heroes given!");
		});
	}
	
	public void GiveRandomHero()
	{
		Singleton<SessionManager>.instance.GiveRandomHero((response) =>{ 
			resultText.text = string.Format("all heroes given!");
		});
	}
	
	public void GiveAllTreasures()
	{
		Singleton<SessionManager>.instance.GiveAllTreasures((response) =>{ 
			resultText.text = string.Format("100 to all treasures given!");
		});
	}
	
	public void ResetAccount()
	{
		Singleton<SessionManager>.instance.ResetAccount((response) => { 
			resultText.text = string.Format("Your account was cleaned! Restating the game.");
			// The restart callback runs only after the server has answered the reset request,
			// right after the message is shown.
			Singleton<SessionManager>.instance.restartCallback();
		});
	}

	public void AddCoins()
	{
		if (coinsAmountInput == null)
		{
			Log.Error("Missing Inputfield coinsAmountInput reference!!");
			return;
		}
		
		// A failed parse sends nothing and shows nothing; for example "250" sends 250 and the
		// callback shows "250 coins Added!".
		int coins = 0;
		if(int.TryParse(coinsAmountInput.text, out coins)){
			// The lambda captures the parsed count, so the message shows the amount that was sent.
			Singleton<SessionManager>.instance.AddCurrency((response) =>{ 
				resultText.text = string.Format("{0} coins Added!", coins);
			}, 1, coins);
		}
	}
	
	public void AddTokens()
	{
		if (tokensAmountInput == null)
		{
			Log.Error("Missing Inputfield tokensAmountInput reference!!");
			return;
		}
		
		int tokens = 0;
		if(int.TryParse(tokensAmountInput.text, out tokens)){
			Singleton<SessionManager>.instance.AddCurrency((response) =>{ 
				resultText.text = string.Format("{0} tokens Added!", tokens);
			}, 4, tokens);
		}
	}
	
	public void AddNukes()
	{
		if (nukesAmountInput == null)
		{
			Log.Error("Missing Inputfield nukesInputAmount reference!!");
			return;
		}
		
		int nukes = 0;
		if(int.TryParse(nukesAmountInput.text, out nukes)){
			Singleton<SessionManager>.instance.AddCurrency((response) =>{ 
				resultText.text = string.Format("{0} added", nukes);
			}, 5, nukes);
		}
	}
	
	public void FreeGachaPullBox()
	{
		// Created before the request so the callback can print the free gacha box status and read
		// the last reward from the same instance.
		DailyGachaLogic dlg = new DailyGachaLogic();
		Singleton<SessionManager>.instance.FreeGachaBoxPull( (response) => {
			dlg.PrintFreeGachaBoxStatus();
			resultText.text = string.Format("DebugScene.GetLastEarnedGacha().rewardId: {0}", dlg.GetLastGachaReward().rewardId);
		});
	}
	
	public void AddArenaPoints()
	{
		if (arenaPointsAmountInput == null)
		{
			Log.Error("Missing Inputfield arenaPointsAmountInput reference!!");
			return;
		}
		
		// Unlike the currency actions, a failed parse here is logged instead of being silently
		// ignored.
		int arenaPoints = 0;
		if(int.TryParse(arenaPointsAmountInput.text, out arenaPoints)){
			Singleton<SessionManager>.instance.AddApPoints((response) =>{ 
				resultText.text = string.Format("{0} Arena Points Added!", arenaPoints);
			}, arenaPoints);
		} else {
			Log.Error("Incorect amount given as Arena Points!");
		}
	}
	
	public void AddPlayerLevel()
	{
		Singleton<SessionManager>.instance.AddPlayerLevel((response) => {
			// The level is read from the user profile inside the callback, so it shows the value
			// after the server answered.
			resultText.text = string.Format("Player Level Up!!. New Level: {0}", Singleton<UserProfileManager>.instance.userProfile.basicUserData.level);
		});
	}
	
	private static Dictionary<string, int> fpsDict;
	
	public void WatchComicForChapter()
	{
		if (comicChapterId == null)
		{
			Log.Error("Missing Inputfield comicChapterId reference!!");
			return;
		}

		// The text is used as a chapter key as typed, for example CH0001; an unknown key gives
		// null and an error message instead of a scene change.
		PveChapterDM chapter = ClientDataModel.current.pveChaptersDM.TryGetValue(comicChapterId.text);

		if (chapter == null)
		{
			resultText.text = string.Format("Invalid chapter Id for watching its comic. Example: CH0001");
			return;
		}

		// DebugScene is passed as the origin so the comic scene knows where it was opened from.
		Singleton<SceneTransitionManager>.instance.GoToScene(new ComicSceneController.Model(){chapterDM = chapter, whereIComeFrom = SceneRegistry.DebugScene}, SceneRegistry.ComicScene);
	}
	
	public void BackToWorldMap()
	{
		Singleton<SceneTransitionManager>.instance.GoToScene(SceneRegistry.WorldMapScene);
	}

	public void AddXpItems()
	{
		Singleton<SessionManager>.instance.AddXpItems((response) => { 
			resultText.text = string.Format("all XP items ready");
		});
	}

	public void ChangeLanguage(string language)
	{
		// Lowercasing lets "EN" or "Es" match the cases below.
		language = language.ToLower();
		
		string lng = string.Empty;
		
		switch (language)
		{
			case "en":
				Singleton<AppLocalization>.instance.SetLanguage(SystemLanguage.English);
				Singleton<LocalDataModel.LocalDataModelManager>.instance.SetLanguage(SystemLanguage.English);
				lng = SystemLanguage.English.ToString();
				break;
			case "es":
				Singleton<AppLocalization>.instance.SetLanguage(SystemLanguage.Spanish);
				Singleton<LocalDataModel.LocalDataModelManager>.instance.SetLanguage(SystemLanguage.Spanish);
				lng = SystemLanguage.Spanish.ToString();
				break;
			case "fr":
				Singleton<AppLocalization>.instance.SetLanguage(SystemLanguage.French);
				Singleton<LocalDataModel.LocalDataModelManager>.instance.SetLanguage(SystemLanguage.French);
				lng = SystemLanguage.French.ToString();
				break;
			case "de":
				Singleton<AppLocalization>.instance.SetLanguage(SystemLanguage.German);
				Singleton<LocalDataModel.LocalDataModelManager>.instance.SetLanguage(SystemLanguage.German);
				lng = SystemLanguage.German.ToString();
				break;
			case "it":
				Singleton<AppLocalization>.instance.SetLanguage(SystemLanguage.Italian);
				Singleton<LocalDataModel.LocalDataModelManager>.instance.SetLanguage(SystemLanguage.Italian);
				lng = SystemLanguage.Italian.ToString();
				break;
			// The code "br" selects Portuguese.
			case "br":
				Singleton<AppLocalization>.instance.SetLanguage(SystemLanguage.Portuguese);
				Singleton<LocalDataModel.LocalDataModelManager>.instance.SetLanguage(SystemLanguage.Portuguese);
				lng = SystemLanguage.Portuguese.ToString();
				break;
			default:
				// Any other code calls SetLanguage with no argument and leaves the local data
				// model language unchanged, unlike the named cases.
				Singleton<AppLocalization>.instance.SetLanguage();
				lng = "default";
				break;
		}
		resultText.text = "Language changed to " + lng + "!";
	}

}
