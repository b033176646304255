// The example host: it does Unity's part for the game's scripts on the engine stand-in. It starts
// the game, builds each scene as it loads (Scenes.cs), plays the frames and carries out the
// commands typed or piped in, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EVP;
using Object = UnityEngine.Object;

public static class Program
{
	const string Help = "Commands: show | click NAME | wait SECONDS | scene NAME | send OBJECT METHOD [ARG] | set TYPE.MEMBER VALUE | key NAME | tilt X | quit";

	public static void Main()
	{
		var quit = false;
		Application.quitting += () => quit = true;
		Scenes.Start();
		Time.Play(0);
		Console.WriteLine(Help);
		string line;
		while (!quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			try { Run(line); }
			catch (Exception e) { Console.WriteLine("Error: " + e.Message); }
		}
	}

	/// <summary>Carries out one command; all but show and wait then play one frame.</summary>
	public static void Run(string line)
	{
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		switch (w[0])
		{
			case "show": Show(); return;
			case "wait": Time.Play(Number(w[1])); return;
			case "click": Find<Button>(w[1]).onClick.Invoke(); break;
			case "scene": SceneManager.LoadScene(w[1]); break;
			case "send": Find<Transform>(w[1]).gameObject.SendMessage(w[2], w.Length < 4 ? null : int.TryParse(w[3], out var n) ? n : w[3]); break;
			case "set": Set(w[1], w[2]); break;
			case "key": Input.PressKey(Enum.Parse<KeyCode>(w[1])); break;
			case "tilt": Input.acceleration = new Vector3(Number(w[1]), 0, 0); break;
			default: Console.WriteLine(Help); return;
		}
		Time.Play(0);
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	public static T Find<T>(string name) where T : Component
	{
		return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name) ?? throw new ArgumentException("no active " + typeof(T).Name + " named " + name);
	}

	/// <summary>
	/// Sets a static member, or a member of the first active component of that type; where no type
	/// has the name, a member of the active object of that name.
	/// </summary>
	static void Set(string path, string text)
	{
		var dot = path.LastIndexOf('.');
		string owner = path.Substring(0, dot), member = path.Substring(dot + 1);
		var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(owner)).FirstOrDefault(t => t != null);
		object target = null;
		var field = type?.GetField(member);
		var property = type?.GetProperty(member);
		if (!(field?.IsStatic ?? property?.GetMethod.IsStatic ?? false))
		{
			target = Object.FindObjectsOfType<Component>().FirstOrDefault(c => type != null ? type.IsInstanceOfType(c) : c.name == owner && c.GetType().GetMember(member).Length > 0)
				?? throw new ArgumentException("nothing active has " + path);
			field = target.GetType().GetField(member);
			property = target.GetType().GetProperty(member);
		}
		var kind = field?.FieldType ?? property.PropertyType;
		var value = kind.IsEnum ? Enum.Parse(kind, text) : Convert.ChangeType(text, kind, CultureInfo.InvariantCulture);
		if (field != null) field.SetValue(target, value);
		else property.SetValue(target, value);
	}

	/// <summary>The scene's name and its active objects as a tree, with texts, sprites and vehicle inputs.</summary>
	static void Show()
	{
		Console.WriteLine("Scene " + SceneManager.GetActiveScene().name);
		foreach (var root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) Show(root, "  ");
	}

	static void Show(Transform t, string indent)
	{
		var line = indent + t.name;
		var text = t.GetComponent<Text>();
		var image = t.GetComponent<Image>();
		var vehicle = t.GetComponent<VehicleController>();
		if (text) line += " \"" + text.text + "\"";
		if (image && image.sprite) line += " [" + image.sprite.name + "]";
		if (vehicle) line += " steer " + vehicle.steerInput + ", throttle " + vehicle.throttleInput + ", brake " + vehicle.brakeInput + ", handbrake " + vehicle.handbrakeInput;
		Console.WriteLine(line);
		for (var i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeInHierarchy) Show(t.GetChild(i), indent + "  ");
	}
}
