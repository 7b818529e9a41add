// Stand-in for the Unity engine (Application, Screen, SystemInfo, Cursor): fixed or host-set values
// for a Linux player.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, LinuxPlayer }

	public static class Application
	{
		public static string version { get; set; } = "1.0";
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 here, unlike Unity, which reports the current window size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
	}

	public static class SystemInfo
	{
		public static string deviceName => Environment.MachineName;

		public static string deviceUniqueIdentifier { get; set; } =
			Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
	}

	public enum CursorLockMode { None, Locked }

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
	}
}
