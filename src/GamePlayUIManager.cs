/*
 * Runs the in-level UI. It shows one panel at a time from UIPanels by index, wires every panel
 * button in Awake, counts the level time down once a second, and stores cash, best times and
 * progress counters in PlayerPrefs. Rewarded-video events come through static handlers that are
 * added in OnEnable and removed in OnDisable. _rewardType is set when a video is requested and
 * decides whether its completion adds time or doubles cash. Pause, objective, rewarded-video and
 * failure screens freeze play with Time.timeScale = 0, while resume, OK and extra time set it back
 * to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using System;

public class GamePlayUIManager: MonoBehaviour
{
	//Panels Array
	[Header("\nUI PANELS ARRAY\n")]
	//Array holding all the panels
	public GameObject[] UIPanels;

	/// <summary>
	/// Cash granted once on level completion and once more if the doubling video completes.
	/// </summary>
	public int RewardedVideoCash;

	[Header("\nGAMEPLAY PANEL POP UPS\n")]

	//Gameplay Panel 
	public Gameplay GPlay;
	
	//Objective Panel
	public Objective OGame;
	
	//Pause Panel
	public Pause PGame;
	
	//Rate Us Panel
	public RateUs RUs;
	
	//Level Complete Panel
	public LevelComplete LComplete;
	
	//Levels Complete Panel
	public LevelsComplete LsComplete;
	
	//Level Failed
	public LevelFailed LFailed;
	
	//Times Up Panel
	public TimesUp TsUp;
	
	//Rewarded Video Panel
	public RewardedVideoPanel RW;

	public  UnityEvent LevelCompleteEvent;
	public UnityEvent LevelFailedEvent;
	public UnityEvent PauseGameEvent;
	public UnityEvent ResumeGameEvent;
	public UnityEvent ResetInput;

	private RewardType _rewardType;
	public enum RewardType
	{
		Double,
		ExtraTime
	}

	/// <summary>
	/// _timer holds the seconds left and _gameTime the seconds played, both moved by GameTimer;
	/// _rewardedCash is the total shown on the complete panel.
	/// </summary>
	private int _timer,_gameTime,_rewardedCash;

	// Use this for initialization
	void Awake () 
	{
		//Gameplay Panel Buttons
		GPlay.Pause.onClick.AddListener(PauseGame);

		//Level Complete Panel Buttons
		LComplete.Home.onClick.AddListener(BacktoHome);
		LComplete.Next.onClick.AddListener(NextLevel);
		LComplete.Restart.onClick.AddListener(RestartLevelFunction);
	LComplete.RateUs.onClick.AddListener(RateUsFunction);
	LComplete.DoubleReward.onClick.AddListener(WatchRewardedVideoDouble);

		//Level Failed Panel Buttons
		LFailed.Home.onClick.AddListener(BacktoHome);
		LFailed.Restart.onClick.AddListener(RestartLevelFunction);
		LFailed.RateUs.onClick.AddListener(RateUsFunction);

		//Levels Complete Panel Buttons
		LsComplete.Home.onClick.AddListener(BacktoHome);
		LsComplete.RateUs.onClick.AddListener(RateUsFunction);

		//Pause Panel Buttons
		PGame.Home.onClick.AddListener(BacktoHome);
		PGame.Restart.onClick.AddListener(RestartLevelFunction);
		PGame.Resume.onClick.AddListener(ResumeGame);

		//Times Up Panel Buttons
		TsUp.Home.onClick.AddListener(BacktoHome);
		TsUp.RateUs.onClick.AddListener(RateUsFunction);
		TsUp.Restart.onClick.AddListener(RestartLevelFunction);

		//Objective Panel Buttons
		OGame.Ok.onClick.AddListener(OkClicked);
		
		//Rate Us Panel Buttons
		RUs.Dislike.onClick.AddListener(DislikeGame);
		RUs.Like.onClick.AddListener(LikeGame);

		//Rewarded Video Panel Buttons
		RW.Cancel.onClick.AddListener(DismissRewardedVideo);
		RW.RewardedVideoButton.onClick.AddListener(WatchRewardedVideoTime);

		// Invoke finds ReEnableCam by name 0.1 seconds later, so renaming the method stops the
		// call without a compile error.
		Invoke("ReEnableCam",0.1f);

	// The remove-ads flag is static, so a purchase made earlier hides the buttons in every later
	// level.
	if(PluginsInitialization.isRemoveAds ==  true)
	{
		RemoveAdsFunction();
	}

		// The rewarded video is preloaded only once the plugins report they are ready; OnEnable
		// requests it again.
		if(PluginsInitialization.isPluginInitialized)
		{
			ConsoliAds.Instance.LoadRewarded(5);
		}

		PluginsInitialization.DesignAnalytics("Progression_Normal:Level_("+GameManager.Level+"):Level_("+GameManager.Level+")_Started");
		PluginsInitialization.DesignAnalytics("Progression_Normal:Level_("+GameManager.Level+"):InGameSequence_"+GameManager.Level+"_Started");
	}


	/// <summary>
	/// The ad events are static, so the handlers are removed in OnDisable to keep a destroyed
	/// manager from being called.
	/// </summary>
	private void OnEnable()
	{
		if(PluginsInitialization.isPluginInitialized)
		{
			ConsoliAds.Instance.LoadRewarded(5);
		}

		ConsoliAds.onRewardedVideoAdCompletedEvent += GiveReward;
		ConsoliAds.onRewardedVideoAdShownEvent+=RewardedVideoShown;

	}

	/// <summary>
	/// isRewarded acts as a one-shot guard: the watch methods clear it before each video, and any
	/// repeat completion event after the first is ignored.
	/// </summary>
	public void GiveReward()
	{
		if(!PluginsInitialization.isRewarded)
		{
			RewardedVideoSuccessful();
			
			PluginsInitialization.isRewarded=true;
		}
	}

	private void OnDisable()
	{
		ConsoliAds.onRewardedVideoAdCompletedEvent -= GiveReward;
		ConsoliAds.onRewardedVideoAdShownEvent-=RewardedVideoShown;
	}

	void ReEnableCam()
	{
	}
	
	/// <summary>
	/// Closing the rate panel leads straight to level completion, which pays the cash.
	/// </summary>
	void DislikeGame()
	{
		LevelComplete();
		PluginsInitialization.DesignAnalytics("UI_Navigation:RateUs_Panel:Later_BtnClick");
	}
	
	/// <summary>
	/// Setting the static flag also makes PauseGame and RateUsLevelComplete skip interstitials from
	/// now on.
	/// </summary>
	public void RemoveAdsFunction()
	{
		LComplete.RemoveAds.gameObject.SetActive(false);
		LFailed.RemoveAds.gameObject.SetActive(false);
		TsUp.RemoveAds.gameObject.SetActive(false);
		PluginsInitialization.isRemoveAds = true;
	}
	
	void LikeGame()
	{
		PluginsInitialization.DesignAnalytics("UI_Navigation:RateUs_Panel:Yes_BtnClick");
		
		if(PluginsInitialization.isPluginInitialized)
		{
			Application.OpenURL(ConsoliAds.Instance.RateUsURL());

		}


		// Only the key's presence matters: RateUsLevelComplete checks HasKey and stops showing the
		// rate panel once it is set.
		PlayerPrefs.SetInt("Likeit",1);

		LevelComplete();
	}
	
	void BacktoHome()
	{
		SceneManager.LoadScene("MainMenu");
	}

	void RateUsFunction()
	{
		if(PluginsInitialization.isPluginInitialized)
		{
			Application.OpenURL(ConsoliAds.Instance.RateUsURL());

		}
	}
	
	void RestartLevelFunction()
	{
		// LoadScene finishes at the end of the frame, so the analytics call below still runs.
		SceneManager.LoadScene("Loading");
		PluginsInitialization.DesignAnalytics("Progression_Normal:Level_("+GameManager.Level+"):Level_("+GameManager.Level+")_Restarted");
	}
	
	/// <summary>
	/// Shows only the panel at _index; an index outside the array hides every panel.
	/// </summary>
	void ActivatebyIndex(int _index)
	{
		for (int i = 0; i < UIPanels.Length; i++)
		{
			if (_index == i) {
				UIPanels [i].SetActive (true);
			} 
			else 
			{
				UIPanels [i].SetActive (false);
			}
		}
	}
	
	/// <summary>
	/// Sets time back to normal after SetObjective froze it.
	/// </summary>
	void OkClicked()
	{
		Time.timeScale = 1;
		ActivatebyIndex (0);
	}
	
	/// <summary>
	/// Formats seconds as mm:ss, e.g. 125 becomes "02:05"; minutes are not wrapped, so 3600 gives
	/// "60:00".
	/// </summary>
	void PrintTime(Text _text,int _time)
	{
		int _min= _time/60;
		_text.text = _min.ToString("00") + ":" + (_time % 60).ToString("00");
	}
	
	/// <summary>
	/// Each tick waits one scaled second, so the countdown halts while time is frozen, and then
	/// starts a new GameTimer rather than looping. After SetTimer(3) the display reads 03, 02, 01,
	/// 00, and on the fourth second the rewarded-video panel opens.
	/// </summary>
	IEnumerator GameTimer()
	{
		yield return new WaitForSeconds(1f);
		
		if (_timer < 1) 
		{
			
			RewardedVideoPanel();
			
			StopCoroutine (GameTimer ());
		}

		else 
		{
			_timer--;
			_gameTime++;
			PrintTime (GPlay.Timer, _timer);
			
			StartCoroutine (GameTimer ());
		}
	}

	void RateUsClose()
	{
		Application.OpenURL(ConsoliAds.Instance.RateUsURL());
	}

	void MoreAppsFunction()
	{
		Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
	}
	
	void PauseGame()
	{
		// Pause shows interstitial 4 only when the plugins are ready and ads have not been
		// removed.
		if(PluginsInitialization.isPluginInitialized)
		{
			//Interstitial Ads

			if(!PluginsInitialization.isRemoveAds)
			{
				ConsoliAds.Instance.ShowInterstitial(4);
			}

		}

		Time.timeScale = 0;
		ActivatebyIndex (2);
		
		if(PauseGameEvent!= null)
		{
			PauseGameEvent.Invoke();
		}

		PluginsInitialization.DesignAnalytics("UI_Navigation:Gameplay_Screen:Pause_BtnClick");
	}
	
	void ResumeGame()
	{
		Time.timeScale = 1;
		ActivatebyIndex (0);
		
		if(ResumeGameEvent!= null)
		{
			ResumeGameEvent.Invoke();
		}
		
		PluginsInitialization.DesignAnalytics("UI_Navigation:Pause_Panel:Resume_BtnClick");
	}
	
	void LevelComplete()
	{
		// Cash is added to the saved total as soon as the panel opens.
		ActivatebyIndex (3);
		PrintTime (LComplete.TimeText, _gameTime);

		_rewardedCash = RewardedVideoCash;
		LComplete.CashReward.text = RewardedVideoCash.ToString ();
		PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") + RewardedVideoCash);
		
		switch(GameManager.Mode)
		{
		case (int)GameManager.GameMode.Anderson:
			// "Level"+number holds the best time, and 0 means not yet cleared; both modes use the
			// same key for a given level number. Example: stored 0 and a finish in 80 seconds
			// saves 80 and raises the counters; a later finish in 70 only replaces 80 with 70.
			if(PlayerPrefs.GetFloat("Level" + GameManager.Level) > _gameTime)
			{
				PlayerPrefs.SetFloat("Level" + GameManager.Level, _gameTime);
			}
			else if(PlayerPrefs.GetFloat("Level" + GameManager.Level) == 0)
			{
				PlayerPrefs.SetFloat("Level" + GameManager.Level, _gameTime);
				// Anderson uses the counters ending in 1 and Johnson those ending in 2; other modes
				// save nothing.
				PlayerPrefs.SetInt ("Levels1", PlayerPrefs.GetInt ("Levels1") + 1);
				PlayerPrefs.SetInt ("RewardedVideo1", PlayerPrefs.GetInt ("RewardedVideo1") + 1);
				PlayerPrefs.SetInt ("Locked1", PlayerPrefs.GetInt ("Locked1") + 1);
			}
			break;

		case (int)GameManager.GameMode.Johnson:
			if(PlayerPrefs.GetFloat("Level" + GameManager.Level) > _gameTime)
			{
				PlayerPrefs.SetFloat("Level" + GameManager.Level, _gameTime);
			}
			else if(PlayerPrefs.GetFloat("Level" + GameManager.Level) == 0)
			{
				PlayerPrefs.SetFloat("Level" + GameManager.Level, _gameTime);
				PlayerPrefs.SetInt ("Levels2", PlayerPrefs.GetInt ("Levels2") + 1);
				PlayerPrefs.SetInt ("RewardedVideo2", PlayerPrefs.GetInt ("RewardedVideo2") + 1);
				PlayerPrefs.SetInt ("Locked2", PlayerPrefs.GetInt ("Locked2") + 1);
			}
			break;
		}
		
		if(LevelCompleteEvent!= null)
		{
			LevelCompleteEvent.Invoke();
		}
	}
	
	//Rate Us Only ONE TIME
	public void RateUsLevelComplete()
	{
		// Entry point when a level is won. It freezes time, may show interstitial 5, and opens the
		// rate panel on levels 2 and 8 until the player likes the game; otherwise it goes straight
		// to the complete panel.
		Time.timeScale = 0;

		if(PluginsInitialization.isPluginInitialized)
		{
			//Interstitial Ads

			if(!PluginsInitialization.isRemoveAds)
			{
				ConsoliAds.Instance.ShowInterstitial(5);
			}

		}

		
		if(!PlayerPrefs.HasKey("Likeit"))
		{
			if(GameManager.Level == 2 || GameManager.Level == 8)
			{
				ActivatebyIndex(6);
			}
			else
			{
				LevelComplete();
			}
		}
		else
		{
			LevelComplete();
		}

		PluginsInitialization.DesignAnalytics("Progression_Normal:Level_("+GameManager.Level+"):Level_("+GameManager.Level+")_Completed");
		PluginsInitialization.DesignAnalytics("Progression_Normal:Level_("+GameManager.Level+"):InGameSequence_"+GameManager.Level+"_Completed");
	}
	
	/// <summary>
	/// Each call starts its own GameTimer chain, and every chain running decrements the shared
	/// _timer.
	/// </summary>
	public void SetTimer(int _timer)
	{
		this._timer = _timer;
		
		PrintTime (GPlay.Timer, _timer);
		
		StartCoroutine (GameTimer ());
	}

	public void SetObjective(string _objective)
	{
		OGame.ObjectiveText.text = _objective;

		// The objective panel freezes play until OkClicked.
		ActivatebyIndex (1);
		Time.timeScale = 0;
	}
	
	//Level Failed
	void LevelFailed()
	{
		ActivatebyIndex(4);
		Time.timeScale = 0;

		if(LevelFailedEvent!= null)
		{
			LevelFailedEvent.Invoke();
		}

		// Sends a failure progression event tagged with the level, mode and vehicle numbers.
		GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail,"Level "+ GameManager.Level.ToString(),"Mode "+GameManager.Mode.ToString(),"Vehicle "+GameManager.Vehicle.ToString());
	}
	
	//Times Up
	void TimesUpFunction()
	{
		// Time stays frozen here because RewardedVideoPanel froze it before this panel could
		// appear.
		ActivatebyIndex(7);
		PluginsInitialization.DesignAnalytics("Progression_Normal:Level_("+GameManager.Level+"):Level_("+GameManager.Level+")_Failed");
	}
	
	//Next Level Button
	void NextLevel()
	{
		// The level is raised before the check, so finishing level 6 makes it 7 and takes the end
		// branch; it stays at 7 if the end panel is shown.
		GameManager.Level++;

		PluginsInitialization.DesignAnalytics("UI_Navigation:LevelComplete_Panel:Next_BtnClick");
		// Seven levels per mode, 0 to 6: after the last, Anderson goes to mode selection and the
		// other modes show the all-levels-complete panel.
		if (GameManager.Level > 6) {
			if(GameManager.Mode == (int)GameManager.GameMode.Anderson)
			{
				SceneManager.LoadScene("ModeSelection");
			}
			else
			{
				ActivatebyIndex (5);
			}
		} else {
			SceneManager.LoadScene("Loading");
		}
	}
	
	//Watch Rewarded Video From The Times Up Panel
	void WatchRewardedVideoTime()
	{
		if (PluginsInitialization.isPluginInitialized)
		{
			ConsoliAds.Instance.ShowRewardedVideo(5);
			// Clearing isRewarded lets GiveReward accept this video's completion.
			_rewardType = RewardType.ExtraTime;

			if(PluginsInitialization.isRewarded)
			{
				PluginsInitialization.isRewarded = false;
			}

		}


	}

	void WatchRewardedVideoDouble()
	{
		if (PluginsInitialization.isPluginInitialized)
		{
			Debug.Log("Show Cash Double Cash Rewarded Video");
			ConsoliAds.Instance.ShowRewardedVideo(5);
			// Picks the cash-doubling branch for when the video completes.
			_rewardType = RewardType.Double;

			if(PluginsInitialization.isRewarded)
			{
				PluginsInitialization.isRewarded = false;
			}
		}

	}
	
	//Dismiss The Rewarded Video Panel
	void DismissRewardedVideo()
	{
		// Declining extra time moves on to the times-up panel.
		PluginsInitialization.DesignAnalytics("UI_Navigation:ExtraTime:Cancel_BtnClick");
		Debug.Log("Dismissing");
		TimesUpFunction();
	}


	//If Rewarded Video Is Watched Successfully
	void RewardedVideoSuccessful()
	{
		if(_rewardType == RewardType.ExtraTime)
		{
			// Extra time unfreezes play with 90 seconds, shows the gameplay panel, fires
			// ResetInput and starts a new countdown chain.
			Time.timeScale=1;
			_timer=90;
			
			ActivatebyIndex (0);
			
			if(ResetInput != null)
			{
				ResetInput.Invoke();
			}
			
			StartCoroutine (GameTimer ());
		}
		
		else if(_rewardType == RewardType.Double)
		{
			
			// _rewardedCash only drives the displayed total; saved cash gets RewardedVideoCash
			// once more, and the button goes so the reward doubles only once.
			_rewardedCash += RewardedVideoCash;
			LComplete.CashReward.text = _rewardedCash.ToString();
			PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") + RewardedVideoCash);
			LComplete.DoubleReward.gameObject.SetActive(false);
		}
	}
	

	
	//If Rewarded Video Is Not Available  Timer Goes to 0
	void RewardedVideoPanel()
	{
		// Reached when the countdown hits zero and offers extra time for a video.
		ActivatebyIndex (9);
		Time.timeScale = 0;
	}

	//Rewarded Video Panel 
	void RewardedVideoShown()
	{
		PluginsInitialization.DesignAnalytics("RewardedVideo:Level_Unlock_Selection_Screen:VideoShown");
	}

	public void StartingPanelAnimation()
	{
		ActivatebyIndex(8);
	}
}
