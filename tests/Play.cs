using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, on a fresh prefs file, and drives it by typed commands.</summary>
public static class Play
{
	public static Settings Start(Settings settings = null)
	{
		settings ??= new Settings { Prefs = Path.Combine(Path.GetTempPath(), "zs-test-" + System.Guid.NewGuid() + ".prefs"), Server = "http://127.0.0.1:9" };
		Host.Start(settings);
		return settings;
	}

	public static void Run(params string[] lines)
	{
		foreach (string line in lines) Host.Execute(line);
	}

	/// <summary>The text of "OBJECT/child/..." where OBJECT is found as the host finds it.</summary>
	public static string Text(string path)
	{
		string[] parts = path.Split('/', 2);
		Transform t = Host.Find(parts[0]).transform;
		return (parts.Length > 1 ? t.Find(parts[1]) : t).GetComponent<Text>().text;
	}

	/// <summary>From the menu into a running round: Start, then the opening screen's start.</summary>
	public static void StartRound()
	{
		Run("click Start StartGame", "frames 3", "click CutSceneOpening StartGame");
	}

	public static bool Logged(string text) => UnityEngine.Debug.History.Any(l => l.Contains(text));
}
