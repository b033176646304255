/*
 * Drives the level-selection screen for two game modes, each with its own panel, buttons and saved
 * progress. Awake seeds any missing PlayerPrefs keys and shows the panel for GameManager.Mode. It
 * also wires Next, Previous and every rewarded-video button, then calls SetSprite to show lock
 * images and the one video button from the saved counters. While enabled, the screen listens to
 * the ad plugin's rewarded-video events. A completed video passes GiveReward's isRewarded guard
 * into RewardedVideoSuccessful, which raises the mode's counters and redraws. Picking a level
 * stores it in GameManager.Level and loads VehicleSelection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameLevelSelection : MonoBehaviour
{
		public GameObject[] LevelSelectionPanels;
		public Button[] Buttons1, Buttons2;
		public Sprite[] PressedSprites;
		public Button Next, Previous;
		public Button[] RewardedVideo1;
		public Button[] RewardedVideo2;
		public Image[] LockedImage1,LockedImage2;
		public Sprite[] NormalSprites;
		public Image[] LevelImage;
		public Sprite[] LevelSprites;
		private int _rewardedVideo1,_lockedLevel1,_rewardedVideo2,_lockedLevel2;
		int _level1;
		int _level2;

		void Awake ()
		{
			// Fresh-install defaults for each mode: the video button sits at index 1, indices
			// below 2 are unlocked, and the level count starts at 0.
			if (!PlayerPrefs.HasKey ("RewardedVideo1")) {
				PlayerPrefs.SetInt ("RewardedVideo1", 1);
			}

			if (!PlayerPrefs.HasKey ("Locked1")) {
				PlayerPrefs.SetInt ("Locked1", 2);
			}

			if (!PlayerPrefs.HasKey ("Levels1")) {
				PlayerPrefs.SetInt ("Levels1", 0);
			}

			if (!PlayerPrefs.HasKey ("Levels2")) {
				PlayerPrefs.SetInt ("Levels2", 0);
			}

			if (!PlayerPrefs.HasKey ("RewardedVideo2")) {
				PlayerPrefs.SetInt ("RewardedVideo2", 1);
			}

			if (!PlayerPrefs.HasKey ("Locked2")) {
				PlayerPrefs.SetInt ("Locked2", 2);
			}

			// Only the current mode's level count is loaded and its panel shown; other modes leave
			// both panels as they are.
			switch (GameManager.Mode) {
			case (int)GameManager.GameMode.Anderson:
				_level1 = PlayerPrefs.GetInt ("Levels1");
				LevelSelectionPanels [0].SetActive (true);
				LevelSelectionPanels [1].SetActive (false);
				break;
			case (int)GameManager.GameMode.Johnson:
				_level2 = PlayerPrefs.GetInt ("Levels2");
				LevelSelectionPanels [0].SetActive (false);
				LevelSelectionPanels [1].SetActive (true);
				break;
			default:
				Debug.Log ("Invalid Mode");
				break;
			}

			Next.onClick.AddListener (NextPressedFunction);
			Previous.onClick.AddListener (BackPressedFunction);
			foreach (var item in RewardedVideo1)
			{
				item.onClick.AddListener (showRewardedVideo);
			}
			foreach (var item in RewardedVideo2)
			{
				item.onClick.AddListener (showRewardedVideo);
			}
				
			SetSprite ();
	}

	/// <summary>
	/// The index is stored in GameManager.Level before the scene load replaces this screen.
	/// </summary>
	public void ButtonPressed (int _index)
	{
		GameManager.Level = _index;
		SceneManager.LoadScene ("VehicleSelection");
	}

	void OnEnable ()
	{
		// The load is requested only after plugin setup has finished. The handlers are subscribed
		// regardless and are removed in OnDisable, so a disabled screen gets no reward callbacks.
		if (PluginsInitialization.isPluginInitialized) {
			ConsoliAds.Instance.LoadRewarded (2);
		}
		ConsoliAds.onRewardedVideoAdCompletedEvent += GiveReward;
		ConsoliAds.onRewardedVideoAdShownEvent += RewardedVideoShown;
		PluginsInitialization.DesignAnalytics ("UI_Navigation:Level_Selection_Screen:Screen Opened");
	}

	void RewardedVideoShown()
	{
	
		PluginsInitialization.DesignAnalytics ("RewardedVideo:Level_Unlock_Selection_Screen:VideoShown");
	
	}
	public void showRewardedVideo ()
	{

		// isRewarded is cleared only when a video is actually requested, which arms GiveReward for
		// one reward.
		if (PluginsInitialization.isPluginInitialized) {
			ConsoliAds.Instance.ShowRewardedVideo (2);
			PluginsInitialization.isRewarded = false;
		}
	}
	public void GiveReward ()
	{
		// One completed video grants at most one unlock even if the event fires again, while the
		// analytics call runs every time.
		if (!PluginsInitialization.isRewarded) {
			RewardedVideoSuccessful ();
			PluginsInitialization.isRewarded = true;
		}
		PluginsInitialization.DesignAnalytics ("RewardedVideo:Level_Unlock_Selection_Screen:VideoCompleted");
	}

	void OnDisable ()
	{
		ConsoliAds.onRewardedVideoAdCompletedEvent -= GiveReward;
		ConsoliAds.onRewardedVideoAdShownEvent -= RewardedVideoShown;
		PluginsInitialization.DesignAnalytics ("UI_Navigation:Level_Selection_Screen:Screen Closed");
	}

	/// <summary>
	/// Index j shows the lock image when j is at or past the locked count, and shows the video
	/// button only when j equals the video counter. The defaults of 1 and 2 give a free slot 0, a
	/// video button on slot 1, and slot 2 onward locked. The image and video arrays must be at
	/// least as long as the button array.
	/// </summary>
	void SetSprite ()
	{
		switch (GameManager.Mode) {
		case (int)GameManager.GameMode.Anderson:
			_rewardedVideo1 = PlayerPrefs.GetInt ("RewardedVideo1");
			_lockedLevel1 = PlayerPrefs.GetInt ("Locked1");
			for (int j = 0; j < Buttons1.Length; j++) {
				if (j < _rewardedVideo1 && j < _lockedLevel1) {
						RewardedVideo1 [j].gameObject.SetActive (false);
						LockedImage1 [j].gameObject.SetActive (false);
					}

				if (j == _rewardedVideo1) {
					RewardedVideo1 [j].gameObject.SetActive (true);
					LockedImage1 [j].gameObject.SetActive (false);
				} else {
					RewardedVideo1 [j].gameObject.SetActive (false);
				}
				if (j < _lockedLevel1) {
					LockedImage1 [j].gameObject.SetActive (false);
				} else {
					LockedImage1 [j].gameObject.SetActive (true);
				}
			}
			break;
		case (int)GameManager.GameMode.Johnson:
			_rewardedVideo2 = PlayerPrefs.GetInt ("RewardedVideo2");
			_lockedLevel2 = PlayerPrefs.GetInt ("Locked2");
			for (int j = 0; j < Buttons2.Length; j++) {

				if (j < _rewardedVideo2 && j < _lockedLevel2) {
					RewardedVideo2 [j].gameObject.SetActive (false);
					LockedImage2 [j].gameObject.SetActive (false);

				}

				if (j == _rewardedVideo2) {
					RewardedVideo2 [j].gameObject.SetActive (true);
					LockedImage2 [j].gameObject.SetActive (false);
				} else {
					RewardedVideo2 [j].gameObject.SetActive (false);
				}
				if (j >= _lockedLevel2) {
					LockedImage2 [j].gameObject.SetActive (true);
				}
			}
			break;
		}
	}

	/// <summary>
	/// This helper and LockLevel toggle the lock image and the video button at _level together:
	/// this one shows both, and LockLevel hides both.
	/// </summary>
	void UnlockLevel (int _level, Image[] _images, Button[] _rewardedVideo)
	{
		_images [_level].gameObject.SetActive (true);
		_rewardedVideo [_level].gameObject.SetActive (true);
	}

	void LockLevel (int _level, Image[] _images, Button[] _rewardedVideo)
	{
		_images [_level].gameObject.SetActive (false);
		_rewardedVideo [_level].gameObject.SetActive (false);
	}

	/// <summary>
	/// The currently stored GameManager.Level is logged with the click.
	/// </summary>
	void NextPressedFunction ()
	{
		PluginsInitialization.DesignAnalytics ("UI_Navigation:Level_Selection_Screen:Level_" + GameManager.Level + "_BtnClick");
		SceneManager.LoadScene ("VehicleSelection");
	}

	void BackPressedFunction ()
	{
		PluginsInitialization.DesignAnalytics ("UI_Navigation:Level_Selection_Screen:Back_BtnClick");
		SceneManager.LoadScene ("ModeSelection");
	}

	void ShowRewardedVideo ()
	{
		Debug.Log ("Show Rewarded Video");
	}

	/// <summary>
	/// Raises the video and locked counters together. For example, 1 and 2 become 2 and 3, so the
	/// button moves from slot 1 to slot 2, which is no longer locked. The mode's Levels count also
	/// rises by one.
	/// </summary>
	public void RewardedVideoSuccessful ()
	{
		switch (GameManager.Mode) {
		case (int)GameManager.GameMode.Anderson:
			PlayerPrefs.SetInt ("Levels1", PlayerPrefs.GetInt ("Levels1") + 1);
			PlayerPrefs.SetInt ("RewardedVideo1", PlayerPrefs.GetInt ("RewardedVideo1") + 1);
			PlayerPrefs.SetInt ("Locked1", PlayerPrefs.GetInt ("Locked1") + 1);
			SetSprite ();
			break;
		case (int)GameManager.GameMode.Johnson:
			PlayerPrefs.SetInt ("Levels2", PlayerPrefs.GetInt ("Levels2") + 1);
			PlayerPrefs.SetInt ("RewardedVideo2", PlayerPrefs.GetInt ("RewardedVideo2") + 1);
			PlayerPrefs.SetInt ("Locked2", PlayerPrefs.GetInt ("Locked2") + 1);
			SetSprite ();
			break;
		}
		PluginsInitialization.DesignAnalytics ("RewardedVideo:Level_Unlock_Selection_Screen:VideoShown");
	}

	/// <summary>
	/// DeleteAll clears every saved preference, not only this screen's keys, so the deletes that
	/// follow act on an empty store.
	/// </summary>
	void DeletePlayerPrefs ()
	{
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.DeleteKey ("Level1");
		PlayerPrefs.DeleteKey ("RewardedVideo1");
		PlayerPrefs.DeleteKey ("Locked1");
		PlayerPrefs.DeleteKey ("Level2");
		PlayerPrefs.DeleteKey ("RewardedVideo2");
		PlayerPrefs.DeleteKey ("Locked2");
	}

	/// <summary>
	/// Formats seconds as two-digit minutes and seconds, so 125 gives 02 : 05.
	/// </summary>
	void PrintTime (Text _text, int _time)
	{
		int min = _time / 60;
		_text.text = min.ToString ("00") + " : " + (_time % 60).ToString ("00");
	}
}
