// The example host's scenes. In Unity they are scene files; here each is built in code when it
// loads, with the objects, components and inspector wiring that the game's scripts expect. Art is
// blank: sprites and clips are named placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EVP;

public static class Scenes
{
	/// <summary>Starts the game: the plugins on an object kept across scenes, then the main menu.</summary>
	public static void Start()
	{
		// The builder has to be set before the first frame: LoadScene only marks the scene as
		// pending, and Engine builds it at the start of the next Step, which is Program's first
		// Time.Play(0).
		SceneManager.sceneBuilder = Build;
		// Start runs outside any scene load, so AddComponent wakes PluginsInitialization at once,
		// and its Awake keeps the object across loads; the check stops a second copy being made
		// while the first is still active.
		if (Object.FindObjectsOfType<PluginsInitialization>().Length == 0)
			new GameObject("Plugins").AddComponent<PluginsInitialization>();
		SceneManager.LoadScene("MainMenu");
	}

	/// <summary>
	/// Engine calls this during a load with Sync switched off, so no Awake or OnEnable runs while
	/// the scene is being built, and fields can be wired after AddComponent. Once it returns, each
	/// root object is synced in the order it was made, and Start runs in that same frame.
	/// </summary>
	public static void Build(string name)
	{
		switch (name)
		{
			case "MainMenu": MainMenu(); break;
			case "CareerMode": CareerMode(); break;
			case "Loading": Loading(); break;
			// Any other name still loads: the old roots are destroyed, and only objects kept
			// across loads remain.
			default: Debug.Log("Scene " + name + " holds none of the game's scripts and loads empty"); break;
		}
	}

	/// <summary>
	/// Each object here is made through this method; outside a load, SetParent and SetActive each
	/// sync the object, and during a load they do nothing until it ends.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		var g = new GameObject(name);
		g.transform.SetParent(parent);
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// The component gets an object of its own with the given name, and Program's click and send
	/// commands find it by that name.
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component, new()
	{
		return Obj(name, parent).AddComponent<T>();
	}

	static Button Btn(string name, Transform parent, UnityAction click = null)
	{
		var b = Add<Button>(name, parent);
		if (click != null) b.onClick.AddListener(click);
		return b;
	}

	/// <summary>
	/// The sprite belongs to no object and carries only its name, which Program's show command
	/// prints.
	/// </summary>
	static Sprite Art(string name) { return new Sprite { name = name }; }

	static UnityEvent Event(UnityAction call)
	{
		var e = new UnityEvent();
		e.AddListener(call);
		return e;
	}

	/// <summary>
	/// A panel's holder with one control under the panel for each Button, Text or Image field (an
	/// Image is also a button), named as the field, and a placeholder for each Sprite field.
	/// </summary>
	static T Panel<T>(GameObject panel) where T : new()
	{
		// Only public instance fields are filled, and each is matched by its exact type.
		var holder = new T();
		foreach (var f in typeof(T).GetFields())
		{
			if (f.FieldType == typeof(Sprite)) f.SetValue(holder, Art(f.Name));
			if (f.FieldType == typeof(Text)) f.SetValue(holder, Add<Text>(f.Name, panel.transform));
			if (f.FieldType == typeof(Button)) f.SetValue(holder, Btn(f.Name, panel.transform));
			// The control is a Button's object with an Image added, so GetComponent<Button>() on
			// the Image finds the button.
			if (f.FieldType == typeof(Image)) f.SetValue(holder, Btn(f.Name, panel.transform).gameObject.AddComponent<Image>());
		}
		return holder;
	}

	/// <summary>Five promoted games and the three icon buttons that show them.</summary>
	static void Icons(Transform parent)
	{
		// AllGameIcons sits on a root object of its own; only the three buttons go under the given
		// parent.
		var icons = Add<AllGameIcons>("GameIcons");
		icons.changeTime = 9;
		icons.icon = Enumerable.Range(1, 5).Select(i => new GameIcons { packageName = "com.example.game" + i, IconSprite = Art("Icon" + i), IconSpritePressed = Art("Icon" + i + "Pressed") }).ToArray();
		UnityAction[] open = { icons.Game1, icons.Game2, icons.Game3 };
		// Button i is named Game(i+1) and calls the matching method; for example, Game2 calls
		// icons.Game2.
		icons.GameImages = open.Select((click, i) => Btn("Game" + (i + 1), parent, click).gameObject).ToArray();
		foreach (var image in icons.GameImages)
		{
			image.AddComponent<Image>();
			image.AddComponent<Animator>();
		}
	}

	static void MainMenu()
	{
		var canvas = Obj("Canvas");
		var menu = canvas.AddComponent<MainMenuUIManager>();
		menu.UIPanels = new[] { "MainPanel", "SettingsPanel", "ExitPanel" }.Select(n => Obj(n, canvas.transform)).ToArray();
		menu.MMenu = Panel<MainMenu>(menu.UIPanels[0]);
		menu.SGame = Panel<Setting>(menu.UIPanels[1]);
		menu.EGame = Panel<Exit>(menu.UIPanels[2]);
		// Low, Medium and High pass 3, 4 and 5, reaching the button that Panel put beside each
		// Image.
		menu.SGame.Low.GetComponent<Button>().onClick.AddListener(() => menu.SetQualitySetting(3));
		menu.SGame.Medium.GetComponent<Button>().onClick.AddListener(() => menu.SetQualitySetting(4));
		menu.SGame.High.GetComponent<Button>().onClick.AddListener(() => menu.SetQualitySetting(5));
		Icons(menu.UIPanels[2].transform);
	}

	static void CareerMode()
	{
		var canvas = Obj("Canvas");
		var selection = canvas.AddComponent<GameLevelSelection>();
		var panels = selection.LevelSelectionPanels = new[] { Obj("AndersonLevels", canvas.transform), Obj("JohnsonLevels", canvas.transform) };
		// Seven buttons a panel, Level0 to Level6. Each lambda captures its own i, so Level3 on
		// either panel calls ButtonPressed(3), and the panel itself is not passed.
		var levels = panels.Select(p => Enumerable.Range(0, 7).Select(i => Btn("Level" + i, p.transform, () => selection.ButtonPressed(i))).ToArray()).ToArray();
		var videos = panels.Select(p => Enumerable.Range(0, 7).Select(i => Btn("Video" + i, p.transform)).ToArray()).ToArray();
		// The locks start inactive, so show lists none of them until the game turns one on.
		var locks = panels.Select(p => Enumerable.Range(0, 7).Select(i => Obj("Lock" + i, p.transform, false).AddComponent<Image>()).ToArray()).ToArray();
		selection.Buttons1 = levels[0];
		selection.Buttons2 = levels[1];
		selection.RewardedVideo1 = videos[0];
		selection.RewardedVideo2 = videos[1];
		selection.LockedImage1 = locks[0];
		selection.LockedImage2 = locks[1];
		selection.Next = Btn("Next", canvas.transform);
		selection.Previous = Btn("Previous", canvas.transform);
	}

	/// <summary>
	/// Four of each type, as GameManager.Vehicle starts at 3. SUV and Vantop drive a body at child
	/// 0; each car-like one carries its parking arrow at child 0 of what it drives.
	/// </summary>
	static GameObject[] Vehicles(VehicleType type, Transform prefabs)
	{
		// The objects are named by type and index, Car0 to Car3 and so on. All sit under the
		// inactive prefab holder, so none of their scripts wakes until SetUpVehicle copies one
		// under its active object.
		return Enumerable.Range(0, 4).Select(i =>
		{
			var root = Obj(type.ToString() + i, prefabs);
			var body = type == VehicleType.SUV || type == VehicleType.Vantop ? Obj("Body", root.transform) : root;
			// This relies on the enum order: Car, SUV, Vantop and Bike get a controller, an input
			// and a Rigidbody, while Father and Boy get none.
			if (type <= VehicleType.Bike)
			{
				body.AddComponent<VehicleController>();
				body.AddComponent<GUIEdyInput>();
				body.AddComponent<Rigidbody>();
			}
			if (type < VehicleType.Bike)
			{
				// Arrow is the first child made under body, so it is child 0 of the root for Car
				// and child 0 of Body for SUV and Vantop; Bike gets no Arrow.
				Obj("Arrow", body.transform);
				body.AddComponent<VehicleAudio>();
			}
			return root;
		}).ToArray();
	}

	/// <summary>
	/// A story mode of seven levels, all types among them, at night from level 4 on; level 0 has a
	/// parking pointer and level 4 the starting effect with the family.
	/// </summary>
	static Mode Story(string name, Transform prefabs, out GameObject root)
	{
		// The local copy lets the lambda below use the root, since C# does not let a lambda
		// capture an out parameter. The mode's Father and Boy are made under the inactive prefab
		// holder.
		var modeRoot = root = Obj(name + "Mode");
		// There is one type for each level, 0 to 6, so Car appears twice.
		VehicleType[] types = { VehicleType.Car, VehicleType.SUV, VehicleType.Vantop, VehicleType.Bike, VehicleType.Father, VehicleType.Boy, VehicleType.Car };
		return new Mode
		{
			Father = Obj(name + "Father", prefabs),
			Boy = Obj(name + "Boy", prefabs),
			Levels = types.Select((type, i) =>
			{
				var level = Add<LevelScript>(name + "Level" + i, modeRoot.transform);
				level.Vehicle = type;
				level.LightPosition = i < 4 ? LightPosition.DayTime : LightPosition.NightTime;
				level.StartingPosition = Obj("Start", level.transform).transform;
				// The level and mode roots sit at the origin, so this world position equals the
				// local one; for example, level 3 starts at (30, 0, 5).
				level.StartingPosition.position = new Vector3(10 * i, 0, 5);
				level.LevelObjective = new[] { name + " level " + i + ": drive to the marker", "Park at the spot", "Well done" };
				level.LevelTime = 90;
				// The pointer's Arrow stays unset here, so its Update does nothing until something
				// assigns one.
				if (i == 0) level.gameObject.AddComponent<ParkingPointerManagerScript>().ParkingPoint = Obj("ParkingSpot", level.transform).transform;
				if (i == 4)
				{
					level.StartingEffect = true;
					level.Family = Obj("Family", level.transform, false);
				}
				return level;
			}).ToArray()
		};
	}

	static void Loading()
	{
		// The camera is enabled, so Camera.main returns it.
		var camera = Obj("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<VehicleCameraController>();
		var sun = Obj("Sun").transform;
		// Prefabs are assets, not scene objects: an inactive holder keeps them asleep.
		var prefabs = Obj("Prefabs", null, false).transform;
		// SetUpVehicle instantiates under this active object, so a spawned copy wakes while its
		// prefab stays asleep.
		var vehicles = Add<VManagerScript>("VManager");
		vehicles.Cars = Vehicles(VehicleType.Car, prefabs);
		vehicles.SUVs = Vehicles(VehicleType.SUV, prefabs);
		vehicles.Vantops = Vehicles(VehicleType.Vantop, prefabs);
		vehicles.Bikes = Vehicles(VehicleType.Bike, prefabs);
		vehicles.Fathers = Vehicles(VehicleType.Father, prefabs);
		vehicles.Boys = Vehicles(VehicleType.Boy, prefabs);

		var canvas = Obj("Canvas");
		var ui = canvas.AddComponent<GamePlayUIManager>();
		string[] names = { "GameplayPanel", "ObjectivePanel", "PausePanel", "LevelCompletePanel", "LevelFailedPanel", "AllLevelsCompletePanel", "RateUsPanel", "TimesUpPanel", "StartingEffectPanel", "RewardedVideoPanel" };
		// Only GameplayPanel starts active; each other panel, and everything under it, stays
		// asleep until it is shown.
		var panels = ui.UIPanels = names.Select((n, i) => Obj(n, canvas.transform, i == 0)).ToArray();
		ui.GPlay = Panel<Gameplay>(panels[0]);
		ui.OGame = Panel<Objective>(panels[1]);
		ui.PGame = Panel<Pause>(panels[2]);
		ui.LComplete = Panel<LevelComplete>(panels[3]);
		ui.LFailed = Panel<LevelFailed>(panels[4]);
		ui.LsComplete = Panel<LevelsComplete>(panels[5]);
		ui.RUs = Panel<RateUs>(panels[6]);
		ui.TsUp = Panel<TimesUp>(panels[7]);
		// StartingEffectPanel, at index 8, gets no holder.
		ui.RW = Panel<RewardedVideoPanel>(panels[9]);
		ui.RewardedVideoCash = 500;
		// The icon buttons and AllLevelsCompleteScript go under the inactive
		// AllLevelsCompletePanel, so that script's Awake waits until the panel is shown.
		Icons(panels[5].transform);
		panels[5].AddComponent<AllLevelsCompleteScript>();

		var controls = new[] { "VehicleControls", "BikeControls", "WalkControls" }.Select(n => Obj(n, canvas.transform)).ToArray();
		vehicles.SteeringInput = Add<SteeringWheel>("SteeringWheel", controls[0].transform);
		var gear = Add<Slider>("GearSlider", controls[0].transform);
		gear.gameObject.AddComponent<GearBoxScript>().Buttons = new[] { Btn("DriveGear", controls[0].transform), Btn("ReverseGear", controls[0].transform) };

		var level = Add<LevelManager>("LevelManager");
		level.UManager = ui;
		level.Anderson = Story("Anderson", prefabs, out level.AndersonMode);
		level.Johnson = Story("Johnson", prefabs, out level.JohnsonMode);
		level.VManager = vehicles;
		level.CameraValues = new[] { new CameraSetting { Distance = 6, Height = 2 }, new CameraSetting { Distance = 7, Height = 2.5f }, new CameraSetting { Distance = 8, Height = 3 }, new CameraSetting { Distance = 3, Height = 1.5f } };
		level.SunLight = sun;
		level.UIControls = controls;

		var sound = Add<GamePlaySoundManager>("SoundManager");
		sound.LManager = level;
		sound.Sound = Add<Slider>("SoundSlider", panels[2].transform);
		sound.Music = Add<Slider>("MusicSlider", panels[2].transform);
		sound.GamePlaySource = Add<AudioSource>("GamePlaySound", sound.transform);
		sound.ExtraSource = Add<AudioSource>("ExtraSound", sound.transform);
		Add<AudioSource>("BackgroundMusic", sound.transform);
		sound.LevelComplete = new AudioClip { name = "LevelCompleteClip" };
		sound.LevelFailed = new AudioClip { name = "LevelFailedClip" };
		sound.AchievementClip = new AudioClip { name = "AchievementClip" };

		ui.LevelCompleteEvent = Event(sound.LevelCompleteMusic);
		ui.LevelFailedEvent = Event(sound.LevelFailedMusic);
		ui.PauseGameEvent = Event(sound.PauseGame);
		ui.ResumeGameEvent = Event(sound.ResumeGame);
		ui.ResetInput = Event(() =>
		{
			// The search runs at each call and sees only active objects, so it resets spawned
			// vehicles but not the sleeping prefabs.
			foreach (var input in Object.FindObjectsOfType<GUIEdyInput>()) input.ResetInput();
		});
	}
}
