/*
 * Static slots giving global access to shared menu-kit manager instances.
 */
namespace GameMenuKit
{
	public static class GMK
	{
		public static GMKLevelManager LevelManager;

		public static GMKManager GameMenuKitManager;

		public static SceneLoader SceneLoader;
	}
}
