/*
 * Loads "MainMenu" and checks its panels, the saved quality level and its sprites, the buttons
 * that open outside pages, and the exit panel with its rotating promotion icons. It also checks
 * that removing ads survives a reload, because the state is restored from saved preferences.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu and the promotion icons.</summary>
public class MenuTests : GameTest
{
	[Fact]
	public void MenuOpensOnMainPanelWithBannerAndSavedQuality()
	{
		// A saved Quality of 4 is applied when the menu loads. Without one, 3 is saved and Low is
		// shown pressed.
		PlayerPrefs.SetInt("Quality", 4);
		Load("MainMenu");
		Assert.True(Shown("MainPanel"));
		Assert.False(Shown("SettingsPanel") || Shown("ExitPanel"));
		Assert.Contains("ConsoliAds: banner for scene 0", Output);
		Assert.Equal(4, QualitySettings.GetQualityLevel());
		Assert.Equal(1, Count("Main_Menu_Screen:Sceen_Opened"));
	}

	[Fact]
	public void QualityButtonsApplySaveAndPressTheirSprite()
	{
		Load("MainMenu");
		var settings = The<MainMenuUIManager>().SGame;
		Assert.Equal(3, PlayerPrefs.GetInt("Quality"));
		Assert.Same(settings.LowPressedSprite, settings.Low.sprite);
		// High sets quality level 5, saves it, and swaps High to its pressed sprite while the
		// other two return to normal.
		Run("click Setting", "click High");
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		Assert.Equal(5, PlayerPrefs.GetInt("Quality"));
		Assert.Same(settings.HighPressedSprite, settings.High.sprite);
		Assert.Same(settings.LowNormalSprite, settings.Low.sprite);
		Assert.Same(settings.MediumNormalSprite, settings.Medium.sprite);
		Assert.Contains("Setting_Screen:HighQuality_BtnClick", Output);
		Run("click CloseSetting");
		Assert.True(Shown("MainPanel"));
		Assert.False(Shown("SettingsPanel"));
	}

	[Fact]
	public void RateMoreAppsAndPrivacyOpenTheirAddressesAndRestoreSendsItsEvent()
	{
		Load("MainMenu");
		Run("click RateUs", "click PrivacyPolicy", "click Setting", "click MoreApps", "click Restore");
		Assert.Contains("OpenURL https://store.example/rate", Output);
		Assert.Contains("OpenURL http://www.gamemaker.example/privacypolicy.html", Output);
		Assert.Contains("OpenURL https://store.example/more", Output);
		Assert.Contains("Main_Menu_Screen:Restore_Purchase_BtnClick", Output);
	}

	[Fact]
	public void PlayLoadsTheLevelSelection()
	{
		Load("MainMenu");
		Run("click Play");
		Assert.Equal("CareerMode", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Contains("Main_Menu_Screen:Play_BtnClick", Output);
	}

	[Fact]
	public void ExitPanelRotatesIconsUntilNoAndYesQuits()
	{
		Load("MainMenu");
		// Exit shows the panel with a banner and an interstitial for scene 1. The icons flag
		// changes between 4 and 10 seconds in. After Dismiss the menu returns and the flag is
		// clear. The exit button raises Application.quitting.
		Run("click Exit");
		Assert.True(Shown("ExitPanel"));
		Assert.Contains("ConsoliAds: banner for scene 1", Output);
		Assert.Contains("ConsoliAds: interstitial for scene 1", Output);
		var flag = Find<Animator>("Game1");
		Run("wait 4");
		Assert.False(flag.GetBool("IconsChanged"));
		Run("wait 6");
		Assert.True(flag.GetBool("IconsChanged"));
		Run("wait 4", "click Dismiss", "wait 20");
		Assert.True(Shown("MainPanel"));
		Assert.False(flag.GetBool("IconsChanged"));
		var quit = false;
		Application.quitting += () => quit = true;
		Run("click Exit", "click ExitButton");
		Assert.True(quit);
	}

	[Fact]
	public void RemovedAdsStayRemovedOnTheNextStart()
	{
		Load("MainMenu");
		// Clearing the static flag before the reload shows it is restored from saved state. The
		// single banner count shows no banner on the second load.
		The<MainMenuUIManager>().RemoveAdsFunction();
		Assert.True(PluginsInitialization.isRemoveAds);
		Assert.False(The<MainMenuUIManager>().SGame.RemoveAds.gameObject.activeSelf);
		PluginsInitialization.isRemoveAds = false;
		Load("MainMenu");
		Assert.True(PluginsInitialization.isRemoveAds);
		Assert.False(The<MainMenuUIManager>().SGame.RemoveAds.gameObject.activeSelf);
		Assert.Equal(1, Count("banner for scene 0"));
	}

	[Fact]
	public void IconsShowThreeGamesAndChangeInRealtimeEvenWhilePaused()
	{
		Load("MainMenu");
		Run("click Exit");
		var icons = AllGameIcons.instance;
		// The exit panel shows three different sprites, and each button's pressed sprite matches
		// the icon entry whose sprite it shows. Clicking one opens a store page with that entry's
		// package name.
		var shown = icons.GameImages.Select(i => i.GetComponent<Image>().sprite).ToArray();
		Assert.Equal(3, shown.Distinct().Count());
		var second = icons.icon.Single(i => i.IconSprite == shown[1]);
		Assert.Same(second.IconSpritePressed, icons.GameImages[1].GetComponent<Button>().spriteState.pressedSprite);
		Run("click Game2");
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=" + second.packageName, Output);
		Run("wait 4");
		// With timeScale at 0 the icons still change, so their timing runs on unscaled time.
		Time.timeScale = 0;
		Run("wait 5");
		Assert.True(Find<Animator>("Game3").GetBool("IconsChanged"));
	}

	[Fact]
	public void DemoScriptStartsTheIconsWhenItsSceneStarts()
	{
		Load("MainMenu");
		// A DemoScript added after the load starts the icons on the next frame and gives the first
		// image a sprite.
		new GameObject("Demo").AddComponent<DemoScript>();
		Time.Play(0);
		var image = AllGameIcons.instance.GameImages[0];
		Assert.True(image.GetComponent<Animator>().GetBool("IconsChanged"));
		Assert.NotNull(image.GetComponent<Image>().sprite);
	}
}
