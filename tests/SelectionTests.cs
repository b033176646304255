/*
 * Loads "CareerMode" and checks which of seven levels carry a lock and which carries the video
 * button, using the per-mode Locked and RewardedVideo keys in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The level selection.</summary>
public class SelectionTests : GameTest
{
	/// <summary>
	/// Levels below open show no lock, and only index video shows a video button. For example, open
	/// 2 and video 1 leave levels 0 and 1 unlocked, with the video on level 1.
	/// </summary>
	static void AssertOpen(int open, int video)
	{
		for (var i = 0; i < 7; i++)
		{
			Assert.Equal(i >= open, Shown("Lock" + i));
			Assert.Equal(i == video, Shown("Video" + i));
		}
	}

	[Fact]
	public void FirstRunOpensTwoLevelsOfTheCurrentModeWithAVideoOnTheSecond()
	{
		GameManager.Mode = 1;
		Load("CareerMode");
		Assert.True(Shown("JohnsonLevels"));
		Assert.False(Shown("AndersonLevels"));
		AssertOpen(2, 1);
		Assert.Equal(2, PlayerPrefs.GetInt("Locked1"));
		GameManager.Mode = 2;
		Load("CareerMode");
		Assert.Contains("Invalid Mode", Output);
	}

	[Fact]
	public void LevelNextAndPreviousButtonsLoadTheirScenes()
	{
		Load("CareerMode");
		Run("click Level1");
		Assert.Equal(1, GameManager.Level);
		Assert.Equal("VehicleSelection", SceneManager.GetActiveScene().name);
		Load("CareerMode");
		Run("click Next");
		Assert.Equal("VehicleSelection", SceneManager.GetActiveScene().name);
		Load("CareerMode");
		Run("click Previous");
		Assert.Equal("ModeSelection", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void OneRewardedVideoUnlocksOneMoreLevel()
	{
		// Starting from 3 open levels with the video on 2, one video opens level 3 and moves the
		// video to it. A further GiveReward leaves Locked1 at 4.
		PlayerPrefs.SetInt("Locked1", 3);
		PlayerPrefs.SetInt("RewardedVideo1", 2);
		Load("CareerMode");
		AssertOpen(3, 2);
		Run("click Video2", "wait 0");
		AssertOpen(4, 3);
		Assert.Equal(1, PlayerPrefs.GetInt("Levels1"));
		The<GameLevelSelection>().GiveReward();
		Assert.Equal(4, PlayerPrefs.GetInt("Locked1"));
	}
}
