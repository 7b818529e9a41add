// The host's part that Unity's player would do: starts the loader scene, steps frames, and turns typed
// commands into clicks, control values, aiming and button presses; `screen` prints the UI as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads launch settings from environment variables and drives the game from typed commands. Start
/// applies those settings (culture, prefs file, random seed, version, device and Facebook identity)
/// before registering the scenes and loading the loader scene, so code that runs in the first
/// frames already sees them. Execute splits each line into words and hands them to helpers: Find
/// and Need turn names into objects, Click calls a component method through reflection, Set writes
/// a slider, toggle or input field, Aim turns the player's camera, and Screen prints the UI state.
/// Failures the host detects are thrown as HostError and printed by Execute, which keeps the loop
/// going.
/// </summary>
public class Settings
{
	public string Prefs = Env("ZS_PREFS", "player.prefs");
	public string Server = Env("ZS_SERVER", "http://127.0.0.1:8080");
	public string DeviceId = Env("ZS_DEVICE_ID", null);
	public string Version = Env("ZS_VERSION", "1.0");
	public string FacebookId = Env("ZS_FB_ID", "1000");
	public string FacebookName = Env("ZS_FB_NAME", "Local Player");
	/// <summary>
	/// Parsed when Settings is constructed, so a ZS_SEED that is not an integer throws before Start
	/// runs.
	/// </summary>
	public int Seed = int.Parse(Env("ZS_SEED", "1"));

	/// <summary>
	/// The fallback is used only when the variable is unset and GetEnvironmentVariable returns
	/// null.
	/// </summary>
	static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;
}

public static class Host
{
	/// <summary>Starts the game as the player would: the loader scene, then the menu it opens.</summary>
	public static void Start(Settings settings)
	{
		Engine.Reset();
		// InvariantCulture is read-only, so it is cloned before its currency symbol is changed;
		// the clone then formats currency with "$".
		var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		culture.NumberFormat.CurrencySymbol = "$";
		// Setting the default thread culture as well makes threads created later format numbers
		// the same way as this one.
		CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = culture;
		PlayerPrefs.FilePath = settings.Prefs;
		UnityEngine.Random.InitState(settings.Seed);
		Application.version = settings.Version;
		if (settings.DeviceId != null) SystemInfo.deviceUniqueIdentifier = settings.DeviceId;
		Facebook.Unity.FB.LocalUserId = settings.FacebookId;
		Facebook.Unity.FB.LocalUserName = settings.FacebookName;
		// The scenes must be registered before LoadScene, which looks the loader up by its
		// registered name.
		Scenes.Register(settings);
		UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.Loader);
		Engine.Step(3);
	}

	/// <summary>Runs one typed command; returns false on quit.</summary>
	public static bool Execute(string line)
	{
		// Words are split on single spaces with empty entries dropped, so "set PlayerName  Ann
		// Lee" gives the words set, PlayerName, Ann, Lee, and Set receives "Ann Lee".
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped; returning true keeps the read loop
		// going.
		if (words.Length == 0 || words[0].StartsWith("#")) return true;
		try
		{
			switch (words[0])
			{
				case "quit": return false;
				case "frames": Engine.Step(int.Parse(words[1])); break;
				case "screen": Console.Write(Screen()); break;
				case "press":
					Input.Press(words[1]);
					Engine.Step(1);
					break;
				case "aim": Aim(Need(words[1])); break;
				case "set": Set(Need(words[1]), string.Join(" ", words.Skip(2))); break;
				case "click": Click(Need(words[1]), words[2], words.Skip(3).ToArray()); break;
				default: Console.WriteLine("Unknown command: " + words[0]); break;
			}
		}
		catch (HostError e)
		{
			Console.WriteLine(e.Message);
		}
		return true;
	}

	class HostError : Exception
	{
		public HostError(string message) : base(message) { }
	}

	/// <summary>The active object of that name (a copy's "(Clone)" may be left out); NAME#K is the K-th of that name.</summary>
	public static GameObject Find(string name)
	{
		int k = 1;
		int hash = name.LastIndexOf('#');
		// "Zombie#2" gives hash 6, k 2 and name "Zombie". A # at index 0 is not treated as a
		// suffix. When the suffix is not a number ("A#b"), TryParse fails, the whole text stays
		// the name and k goes back to 1.
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out k)) name = name.Substring(0, hash);
		else k = 1;
		// K counts matches in the order FindObjectsOfType returns them; "A#0" or a negative K
		// returns the first match, because Skip with a count below one skips nothing.
		return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == name || g.name == name + "(Clone)").Skip(k - 1).FirstOrDefault();
	}

	static GameObject Need(string name) => Find(name) ?? throw new HostError("No active object " + name);

	static void Click(GameObject target, string method, string[] args)
	{
		foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
		{
			// GetMethods lists only public methods. The first component, in GetComponents order,
			// whose method matches both the name and the number of arguments is the one used.
			MethodInfo m = b.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null) continue;
			// Arguments are converted before any frame is stepped, so a bad argument fails without
			// running a frame.
			object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
			// The call is handed to Engine.Step rather than invoked here; an exception the game
			// method throws is unwrapped and logged, and the host keeps running.
			Engine.Step(1, () =>
			{
				try { m.Invoke(b, values); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			});
			return;
		}
		throw new HostError("No method " + method + " with " + args.Length + " argument(s) on " + target.name);
	}

	static object Convert(string arg, Type type)
	{
		if (type == typeof(string)) return arg;
		if (type == typeof(int)) return int.Parse(arg, CultureInfo.InvariantCulture);
		if (type == typeof(float)) return float.Parse(arg, CultureInfo.InvariantCulture);
		if (type == typeof(bool)) return bool.Parse(arg);
		// A component parameter takes an object name: the object is resolved through Need, and
		// GetComponent then picks the component of the parameter's type from it.
		if (typeof(Component).IsAssignableFrom(type)) return Need(arg).GetComponent(type);
		throw new HostError("Cannot pass " + arg + " as " + type.Name);
	}

	static void Set(GameObject target, string value)
	{
		// A slider is checked first, then a toggle, then an input field; the value is parsed
		// before the frame is stepped.
		if (target.GetComponent<Slider>() is Slider slider)
		{
			float number = float.Parse(value, CultureInfo.InvariantCulture);
			Engine.Step(1, () => slider.value = number);
		}
		else if (target.GetComponent<Toggle>() is Toggle toggle)
		{
			bool on = bool.Parse(value);
			Engine.Step(1, () => toggle.isOn = on);
		}
		else if (target.GetComponent<InputField>() is InputField field) Engine.Step(1, () => field.text = value);
		else throw new HostError(target.name + " is not a slider, toggle or input field");
	}

	/// <summary>Turns the player's view to the object (the middle of its collider when it has one).</summary>
	static void Aim(GameObject target)
	{
		// Unity's bool conversion also rejects destroyed objects; the camera used is the one set
		// as NormalCamera on the player's current gun.
		Camera view = ZS.gamePlay && ZS.gamePlay.Player ? ZS.gamePlay.Player.CurrentGun.NormalCamera : null;
		if (view == null) throw new HostError("No player view to aim");
		Collider c = target.GetComponent<Collider>();
		// bounds.center is in world space, so for the zombie's root box the view turns to y 1.2
		// above its feet rather than to its pivot.
		view.transform.LookAt(c ? c.bounds.center : target.transform.position);
	}

	/// <summary>The active panels, then every active text as "path: text", toggle as "path: on|off", slider and input field as "path: value".</summary>
	public static string Screen()
	{
		var text = new StringBuilder();
		text.AppendLine("scene: " + Engine.ActiveScene);
		// Printed only when the time scale differs from 1, for example 0 while the game is paused.
		if (Time.timeScale != 1) text.AppendLine("time scale: " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
		GameObject menu = GameObject.Find("Mainmenu");
		// Lists only the direct children of Mainmenu whose own active flag is on, so each page
		// under it shows up as a panel.
		if (menu) text.AppendLine("panels: " + string.Join(", ", menu.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name)));
		// Empty texts are skipped, while toggles, sliders and input fields are always listed.
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
			if (!string.IsNullOrEmpty(t.text)) text.AppendLine(Path(t.transform) + ": " + t.text);
		foreach (Toggle t in UnityEngine.Object.FindObjectsOfType<Toggle>())
			text.AppendLine(Path(t.transform) + ": " + (t.isOn ? "on" : "off"));
		foreach (Slider s in UnityEngine.Object.FindObjectsOfType<Slider>())
			text.AppendLine(Path(s.transform) + ": " + s.value.ToString(CultureInfo.InvariantCulture));
		foreach (InputField f in UnityEngine.Object.FindObjectsOfType<InputField>())
			text.AppendLine(Path(f.transform) + ": " + f.text);
		return text.ToString();
	}

	/// <summary>
	/// Joins names from the root down, for example "Canvas/Mainmenu/Start/Score".
	/// </summary>
	static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
}
