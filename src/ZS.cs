/*
 * Defines the achievement category enum and a static hub that holds the pause flag and the shared
 * managers, which other scripts reach through ZS.
 */
using GameMenuKit;
using UnityEngine;
using UnityEngine.Purchasing;

public enum ArchivementType
{
	History,
	Ingame
}

public static class ZS
{
	public static bool IsPaused;

	public static GameData gameData;

	public static SceneLoader sceneLoader;

	public static GamePlay gamePlay;

	public static SocialManager social;

	public static ObjectPoolManager pool;

	public static IAPManager iap;

	public static ArchivementManager archivement;

	public static ItemManager itemManager;

	public static PopupScript popup;
}
