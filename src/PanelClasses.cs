/*
 * Plain serializable holders with no behaviour, kept as fields by the UI managers and
 * LevelManager. Scenes.Panel fills each Button, Text and Image field with a control under its
 * panel, named as the field, and each Sprite field with a named placeholder; a field of any other
 * type keeps its default. Scenes fills GameIcons, Mode and CameraSetting by hand. Renaming a field
 * renames its control, and Program's click command finds controls by that name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// The controls of each panel, as the managers' inspector fields hold them.

[Serializable]
public class MainMenu {
	public Button Play, Setting, Exit, RateUs, PrivacyPolicy;
}

[Serializable]
public class Exit {
	public Button ExitButton, Dismiss;
}

[Serializable]
public class Setting {
	public Button CloseSetting, MoreApps, Restore, RemoveAds;
	/// <summary>
	/// These are Image fields, but Scenes puts a Button on the same objects, and the quality
	/// listeners are reached through that Button.
	/// </summary>
	public Image Low, Medium, High;
	public Sprite LowNormalSprite, LowPressedSprite, MediumNormalSprite, MediumPressedSprite, HighNormalSprite, HighPressedSprite;
}

[Serializable]
public class Gameplay {
	public Button Pause;
	public Text Timer;
}

[Serializable]
public class Objective {
	public Text ObjectiveText;
	public Button Ok;
}

[Serializable]
public class Pause {
	public Button Resume, Restart, Home;
}

[Serializable]
public class RateUs {
	public Button Like, Dislike;
}

[Serializable]
public class LevelComplete {
	public Text TimeText, CashReward;
	public Button Next, DoubleReward, Restart, Home, RateUs, RemoveAds;
}

[Serializable]
public class LevelsComplete {
	public Button Home, RateUs;
}

[Serializable]
public class LevelFailed {
	public Button Restart, Home, RateUs, RemoveAds;
}

[Serializable]
public class TimesUp {
	public Button Restart, Home, RateUs, RemoveAds;
}

[Serializable]
public class RewardedVideoPanel {
	public Button RewardedVideoButton, Cancel;
}

[Serializable]
public class GameIcons {
	public string packageName;
	public Sprite IconSprite, IconSpritePressed;
}

/// <summary>
/// A story mode's levels, in GameManager.Level order, and its walking characters.
/// </summary>
[Serializable]
public class Mode {
	public LevelScript[] Levels;
	public GameObject Father, Boy;
}

[Serializable]
public class CameraSetting {
	public float Distance, Height;
}
