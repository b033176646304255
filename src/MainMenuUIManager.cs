/*
 * Runs the main menu: Awake restores the ad-removal state, wires each button to a handler and
 * shows panel 0, then Start shows a banner and applies the saved graphics quality. UIPanels are
 * shown one at a time; the handlers use 0 for the main menu, 1 for settings and 2 for the exit
 * prompt. Most handlers also report an analytics event through PluginsInitialization, and ad calls
 * run only while the plugin is initialized and ads have not been removed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ConsoliAPI;

public class MainMenuUIManager : MonoBehaviour
{
    //Main Menu Class for Button used in UI...
    public MainMenu MMenu;
    public Exit EGame;
    public Setting SGame;

    public GameObject[] UIPanels;

    void Awake()
    {
        // Only the key's presence is checked, so any stored value counts as ads removed.
        if (PlayerPrefs.HasKey("RemoveAds"))
        {
            PluginsInitialization.isRemoveAds = true;
            SGame.RemoveAds.gameObject.SetActive(false);
        }

        // Reset so scaled-time UI and Invoke calls run even if a previous scene left time paused.
        Time.timeScale = 1;
        MMenu.Exit.onClick.AddListener(ActivateExit);
        MMenu.Setting.onClick.AddListener(ActivateSetting);
        MMenu.RateUs.onClick.AddListener(RateUsFunction);
        MMenu.Play.onClick.AddListener(MovetoLevelSelection);
        MMenu.PrivacyPolicy.onClick.AddListener(PrivacypolicyClicked);
        EGame.Dismiss.onClick.AddListener(DismissExit);
        EGame.ExitButton.onClick.AddListener(ExitGame);
        SGame.MoreApps.onClick.AddListener(MoreAppsFunction);
        SGame.Restore.onClick.AddListener(RestoreFunction);
        SGame.CloseSetting.onClick.AddListener(CloseSetting);

        ActivateByIndex(0);

    }

    void Start()
    {
        if (PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
        {
            ConsoliAds.Instance.ShowBanner(0);
        }

        // With no saved value, quality level 3 is used, which the settings panel shows as Low.
        // This also saves it and sends the Low analytics event.
        if (!PlayerPrefs.HasKey("Quality"))
        {
            SetQualitySetting(3);
        }
        else
        {
            SetQualitySetting(PlayerPrefs.GetInt("Quality"));
        }
    }

    public void SetQualitySetting(int _index)
    {
        QualitySettings.SetQualityLevel(_index);
        PlayerPrefs.SetInt("Quality", _index);

        // Only 3, 4 and 5 map to the Low, Medium and High buttons; any other index still changes
        // and saves the quality level but leaves the sprites and analytics untouched.
        switch (_index)
        {
            case 3:
                SGame.Low.sprite = SGame.LowPressedSprite;
                SGame.High.sprite = SGame.HighNormalSprite;
                SGame.Medium.sprite = SGame.MediumNormalSprite;
                PluginsInitialization.DesignAnalytics("UI_Navigation:Setting_Screen:LowQuality_btnClicked");
                break;
            case 4:
                SGame.Low.sprite = SGame.LowNormalSprite;
                SGame.High.sprite = SGame.HighNormalSprite;
                SGame.Medium.sprite = SGame.MediumPressedSprite;
                PluginsInitialization.DesignAnalytics("UI_Navigation:Setting_Screen:MediumQuality_btnClicked");
                break;
            case 5:
                SGame.Low.sprite = SGame.LowNormalSprite;
                SGame.High.sprite = SGame.HighPressedSprite;
                SGame.Medium.sprite = SGame.MediumNormalSprite;
                PluginsInitialization.DesignAnalytics("UI_Navigation:Setting_Screen:HighQuality_BtnClick");
                break;
        } 
    }

    void RestoreFunction()
    {
        PluginsInitialization.DesignAnalytics("UI_Navigation:Main_Menu_Screen:Restore_Purchase_BtnClick");
    }

    void RateUsFunction()
    {
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
        PluginsInitialization.DesignAnalytics("UI_Navigation:Main_Menu_Screen:RateUs_BtnClick");
    }

    void MoreAppsFunction()
    {
        Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
        PluginsInitialization.DesignAnalytics("UI_Navigation:Main_Menu_Screen:MoreApps_BtnClick");
    }

    /// <summary>
    /// Sets the flag and writes the RemoveAds key that Awake checks, so the next start stays
    /// ad-free.
    /// </summary>
    public void RemoveAdsFunction()
    {
        PluginsInitialization.isRemoveAds = true;
        PlayerPrefs.SetInt("RemoveAds", 1);
        SGame.RemoveAds.gameObject.SetActive(false);
        PluginsInitialization.DesignAnalytics("UI_Navigation:Main_Menu_Screen:Remove_Ads_BtnClick");
    }

    void MovetoLevelSelection()
    {
        // LoadScene completes in the next frame, so the analytics call below still runs in this
        // one.
        SceneManager.LoadScene("CareerMode");
        PluginsInitialization.DesignAnalytics("UI_Navigation:Main_Menu_Screen:Play_BtnClick");
    }
    void CloseSetting()
    {
        ActivateByIndex(0);
        PluginsInitialization.DesignAnalytics("UI_Navigation:Settings_Panel:Cross_BtnClick");
    }
    void ActivateByIndex(int _index)
    {
        for (int a = 0; a < UIPanels.Length; a++)
        {
            if (_index == a)
            {
                UIPanels[a].SetActive(true);
            }
            else
            {
                UIPanels[a].SetActive(false);
            }
        }
    }
    void DismissExit()
    {
       
            // Stops the icon cycling that ActivateExit started, then returns to the main panel.
            AllGameIcons.instance.StopChangingIcons();
                ActivateByIndex(0);
        
        PluginsInitialization.DesignAnalytics("UI_Navigation:Exit_Panel:No_BtnClick");
    }
    void ExitGame()
    {
        PluginsInitialization.DesignAnalytics("UI_Navigation:Exit_Panel:Yes_BtnClick");
        // Analytics is sent first because Quit ends the app; in the editor Quit does nothing.
        Application.Quit();
    }
    void ActivateSetting()
    {
        ActivateByIndex(1);
        PluginsInitialization.DesignAnalytics("UI_Navigation:Main_Menu_Screen:Setting_BtnClick");
    }
    void ActivateExit()
    {
        PluginsInitialization.DesignAnalytics("UI_Navigation:Main_Menu_Screen:Exit_BtnClick");
        // Icons keep cycling while the exit prompt is open, until DismissExit stops them.
        AllGameIcons.instance.ChangeRandomIcons();
        ActivateByIndex(2);
        if(PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
        {
            ConsoliAds.Instance.ShowBanner(1);
            ConsoliAds.Instance.ShowInterstitial(1);
        }
    }

    void PrivacypolicyClicked()
    {
        PluginsInitialization.DesignAnalytics("UI_Navigation:Main_Menu_Screen:PrivacyPolicy_BtnClick");
        Application.OpenURL("http://www.gamemaker.example/privacypolicy.html");
    }
    void OnEnable()
    {
        // Paired with OnDisable to log when this menu object is shown and hidden.
        PluginsInitialization.DesignAnalytics("UI_Navigation:Main_Menu_Screen:Sceen_Opened");
    }
    void OnDisable()
    {
        PluginsInitialization.DesignAnalytics("UI_Navigation:Main_Menu_Screen:Sceen_Closed");
    }
}
