/*
 * Plays levels of the "Loading" scene. Play sets the static GameManager mode and level, loads the
 * scene and caches its single GamePlayUIManager. Tests then script the game with Run commands
 * (click, wait, send, set). They check which objects are shown, the timer text, the saved
 * PlayerPrefs keys and the printed output. The covered flows are the starting effect, vehicle
 * swaps, the objective and pause panels, the time-out video, level complete and failed, sound
 * volumes, and plugin start-up.
 */
using EVP;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>A level of the "Loading" scene, its panels, sound and plugins.</summary>
public class GameplayTests : GameTest
{
	GamePlayUIManager ui;

	/// <summary>
	/// The mode and level must be set before the load because the scene reads them while it builds.
	/// The&lt;GamePlayUIManager&gt; fails unless exactly one manager exists after loading.
	/// </summary>
	void Play(int mode, int level)
	{
		GameManager.Mode = mode;
		GameManager.Level = level;
		Load("Loading");
		ui = The<GamePlayUIManager>();
	}

	/// <summary>
	/// The expected sun rotation has a fixed yaw of -30 and only the pitch varies per level, for
	/// example 165 for mode 1 level 4 and 60 for mode 0 level 0.
	/// </summary>
	static Quaternion Light(float x) { return Quaternion.Euler(new Vector3(x, -30, 0)); }

	[Fact]
	public void StartingEffectShowsTheFamilyThenTheFirstObjectiveAndTimer()
	{
		// Mode 1 level 4 starts on foot. The father is the camera target at distance 3 with
		// walking controls, and the family effect is gone within 3 seconds, leaving the objective
		// and a 01:30 timer.
		Play(1, 4);
		Assert.True(Shown("JohnsonLevel4"));
		Assert.False(Shown("JohnsonLevel3") || Shown("AndersonMode"));
		Assert.Equal(Light(165), Find<Transform>("Sun").rotation);
		var father = Find<Transform>("JohnsonFather(Clone)");
		Assert.Equal(new Vector3(40, 0, 5), father.position);
		var camera = The<VehicleCameraController>();
		Assert.Same(father, camera.target);
		Assert.Equal(3, camera.smoothFollowSettings.distance);
		Assert.True(Shown("WalkControls") && !Shown("VehicleControls"));
		Assert.True(Shown("StartingEffectPanel") && Shown("Family"));
		Run("wait 3");
		Assert.False(Shown("Family"));
		Assert.Equal("Johnson level 4: drive to the marker", Find<Text>("ObjectiveText").text);
		Assert.Equal("01:30", ui.GPlay.Timer.text);
	}

	[Fact]
	public void CarLevelHandsTheParkingArrowToItsPointer()
	{
		Play(0, 0);
		Assert.Equal(Light(60), Find<Transform>("Sun").rotation);
		var car = Find<Transform>("Car3(Clone)");
		Assert.Same(car, The<VehicleCameraController>().target);
		Assert.True(Shown("VehicleControls") && Shown("ObjectivePanel"));
		// The pointer arrow is the car's first child. After Ok its forward vector points along -z.
		var arrow = car.GetChild(0);
		Assert.Same(arrow.gameObject, The<ParkingPointerManagerScript>().Arrow);
		Run("click Ok", "wait 0");
		Assert.Equal(-1, (arrow.rotation * new Vector3(0, 0, 1)).z, 4);
	}

	[Fact]
	public void NewVehicleTakesOverCameraControlsAndArrowAndNewTaskShowsTheNextObjective()
	{
		Play(0, 0);
		// The new SUV replaces the car, and the camera targets the SUV's first child at distance
		// 7. The arrow moves to that child's own first child, one level deeper than on the car.
		The<LevelManager>().InstantiateNewVehicle(new Vector3(1, 2, 3), Quaternion.identity, VehicleType.SUV);
		Time.Play(0);
		Assert.False(Shown("Car3(Clone)"));
		var suv = Find<Transform>("SUV3(Clone)");
		Assert.Equal(new Vector3(1, 2, 3), suv.position);
		var camera = The<VehicleCameraController>();
		Assert.Same(suv.GetChild(0), camera.target);
		Assert.Equal(7, camera.smoothFollowSettings.distance);
		Assert.Same(suv.GetChild(0).GetChild(0).gameObject, The<ParkingPointerManagerScript>().Arrow);
		Run("click Ok", "send LevelManager SetUpNewTask");
		Assert.Equal("Park at the spot", Find<Text>("ObjectiveText").text);
	}

	[Fact]
	public void ObjectiveFreezesTimeUntilOkAndPauseStopsTheCountdown()
	{
		Play(0, 0);
		// While the objective panel is up, the timer stays at 01:30 through two seconds. After Ok,
		// two seconds bring it to 01:28, and pausing holds it there.
		Run("wait 2");
		Assert.Equal("01:30", ui.GPlay.Timer.text);
		Run("click Ok", "wait 2");
		Assert.Equal("01:28", ui.GPlay.Timer.text);
		Run("click Pause", "wait 3");
		Assert.Equal("01:28", ui.GPlay.Timer.text);
	}

	[Fact]
	public void PauseResumeRestartAndHome()
	{
		Play(0, 0);
		var source = The<GamePlaySoundManager>().GamePlaySource;
		// Pausing shows an interstitial, stops time and pauses the game sound. Resume sets
		// timeScale back to 1 and the source plays again.
		Run("click Ok", "click Pause");
		Assert.Contains("ConsoliAds: interstitial for scene 4", Output);
		Assert.True(Shown("PausePanel"));
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("GamePlaySound pauses", Output);
		Run("click Resume");
		Assert.True(Shown("GameplayPanel") && source.isPlaying);
		Assert.Equal(1, Time.timeScale);
		Run("click Pause", "click Restart");
		Assert.Contains("Level_(0)_Restarted", Output);
		Assert.True(Shown("ObjectivePanel"));
		Run("click Ok", "click Pause", "click Home");
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void RemovedAdsHideThePanelsRemoveAdsButtonsAndTheInterstitial()
	{
		// The flag is set before loading because the panels hide their remove-ads buttons while
		// the scene builds.
		PluginsInitialization.isRemoveAds = true;
		Play(0, 0);
		Assert.False(ui.LComplete.RemoveAds.gameObject.activeSelf || ui.LFailed.RemoveAds.gameObject.activeSelf || ui.TsUp.RemoveAds.gameObject.activeSelf);
		Run("click Ok", "click Pause");
		Assert.DoesNotContain("interstitial", Output);
	}

	[Fact]
	public void TimeOutOffersAVideoForNinetySecondsAndCancelShowsTimesUp()
	{
		Play(0, 0);
		var controls = The<VManagerScript>();
		// Waiting 91.1 seconds runs past the 90-second timer and brings up the video offer.
		// Watching it clears the held _forward flag and gives back 90 seconds, which one second
		// later reads 01:29.
		Run("click Ok", "wait 91.1");
		Assert.True(Shown("RewardedVideoPanel"));
		controls._forward = true;
		Run("click RewardedVideoButton", "wait 1");
		Assert.True(Shown("GameplayPanel"));
		Assert.False(controls._forward);
		Assert.Equal("01:29", ui.GPlay.Timer.text);
		Run("wait 90", "click Cancel");
		Assert.True(Shown("TimesUpPanel"));
	}

	[Fact]
	public void LikedLevelCompletePaysSavesUnlocksAndDoubles()
	{
		Play(0, 2);
		// Five seconds of play and a Like save Likeit 1, a best time of 5 under Level2, Levels1 as
		// 1 and 500 cash. DoubleReward then brings the shown and saved cash to 1000, and Next
		// moves to level 3.
		Run("click Ok", "wait 5", "send Canvas RateUsLevelComplete");
		Assert.True(Shown("RateUsPanel"));
		Run("click Like");
		Assert.Contains("OpenURL https://store.example/rate", Output);
		Assert.Equal(1, PlayerPrefs.GetInt("Likeit"));
		Assert.True(Shown("LevelCompletePanel"));
		Assert.Contains("ExtraSound plays LevelCompleteClip", Output);
		Assert.Equal("00:05", ui.LComplete.TimeText.text);
		Assert.Equal(5, PlayerPrefs.GetFloat("Level2"));
		Assert.Equal(1, PlayerPrefs.GetInt("Levels1"));
		Assert.Equal(500, PlayerPrefs.GetInt("Cash"));
		Run("click DoubleReward", "wait 0");
		Assert.Equal("1000", ui.LComplete.CashReward.text);
		Assert.Equal(1000, PlayerPrefs.GetInt("Cash"));
		Run("click Next");
		Assert.Equal(3, GameManager.Level);
		Assert.True(Shown("AndersonLevel3"));
	}

	[Fact]
	public void LaterGoesOnAndOnlyAFasterRunReplacesTheBestTimeWithoutUnlocking()
	{
		// With a saved best of 10, the 3-second run replaces it. The saved unlock count of 3 is
		// left unchanged.
		PlayerPrefs.SetFloat("Level2", 10);
		PlayerPrefs.SetInt("Locked2", 3);
		Play(1, 2);
		Run("click Ok", "wait 3", "send Canvas RateUsLevelComplete", "click Dislike");
		Assert.True(Shown("LevelCompletePanel"));
		Assert.Equal(3, PlayerPrefs.GetFloat("Level2"));
		Assert.Equal(3, PlayerPrefs.GetInt("Locked2"));
	}

	[Fact]
	public void NextAfterTheLastLevelEndsTheMode()
	{
		// Next after level 6 in mode 1 shows the all-levels panel and starts the icons. In mode 0
		// it loads the mode selection instead.
		Play(1, 6);
		Run("click Ok", "send Canvas RateUsLevelComplete", "click Next");
		Assert.True(Shown("AllLevelsCompletePanel"));
		Assert.True(AllGameIcons.instance.GameImages[0].GetComponent<Animator>().GetBool("IconsChanged"));
		Play(0, 6);
		Run("click Ok", "send Canvas RateUsLevelComplete", "click Next");
		Assert.Equal("ModeSelection", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void LevelFailedShowsItsPanelAndPlaysTheFailedClip()
	{
		Play(0, 0);
		// After failing, the analytics line carries the level, mode and vehicle, and the game
		// sound source is muted.
		Run("click Ok", "send Canvas LevelFailed", "wait 100");
		Assert.True(Shown("LevelFailedPanel"));
		Assert.Contains("GameAnalytics: progression Fail Level 0, Mode 0, Vehicle 3", Output);
		Assert.Contains("ExtraSound plays LevelFailedClip", Output);
		Assert.True(The<GamePlaySoundManager>().GamePlaySource.mute);
	}

	[Fact]
	public void SoundStartsFullAndSlidersSaveVolumesAndSwitchVehicleAudio()
	{
		Play(0, 0);
		var sound = The<GamePlaySoundManager>();
		Assert.Equal(1, Find<AudioSource>("BackgroundMusic").volume);
		Assert.Equal(1, sound.GamePlaySource.volume);
		// The sound slider value is saved and also applied to the extra source. At 0.2 the
		// selected vehicle's audio is disabled, and at 0.8 it is enabled again.
		Run("click Ok", "click Pause", "set SoundSlider.value 0.2", "set MusicSlider.value 0.5");
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("Sound"));
		Assert.Equal(0.2f, sound.ExtraSource.volume);
		Assert.Equal(0.5f, Find<AudioSource>("BackgroundMusic").volume);
		var audio = The<LevelManager>().ReturnSelectedVehicle();
		Assert.False(audio.enabled);
		Run("set SoundSlider.value 0.8");
		Assert.True(audio.enabled);
	}

	[Fact]
	public void SavedVolumesApplyAndAchievementUnmutesAfterFourSeconds()
	{
		// Saved volumes apply on load. The achievement sound mutes the game source for four
		// seconds.
		PlayerPrefs.SetFloat("Sound", 0.6f);
		PlayerPrefs.SetFloat("Music", 0.3f);
		Play(0, 0);
		var sound = The<GamePlaySoundManager>();
		Assert.Equal(0.6f, sound.GamePlaySource.volume);
		Assert.Equal(0.3f, sound.Music.value);
		Run("click Ok", "send SoundManager Achievement");
		Assert.Contains("ExtraSound plays AchievementClip", Output);
		Assert.True(sound.GamePlaySource.mute);
		Run("wait 4");
		Assert.False(sound.GamePlaySource.mute);
	}

	[Fact]
	public void PluginsStartAndEventsReachAnalytics()
	{
		// The static flag is cleared first. Its being set after the object is destroyed shows that
		// start-up runs while the component is added or destroyed, not on a later frame.
		PluginsInitialization.isPluginInitialized = false;
		var plugins = new GameObject("MorePlugins").AddComponent<PluginsInitialization>();
		Object.Destroy(plugins.gameObject);
		Assert.True(PluginsInitialization.isPluginInitialized);
		Assert.Contains("ConsoliAds: initialised", Output);
		Assert.Contains("GameAnalytics: initialised", Output);
		Play(0, 0);
		Assert.Contains("GameAnalytics: design Progression_Normal:Level_(0):InGameSequence_0_Started", Output);
	}
}
