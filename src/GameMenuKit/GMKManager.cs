using UnityEngine;

namespace GameMenuKit
{
	/// <summary>
	/// Loads a scene through the SceneLoader, then opens the named panels on its "Mainmenu".
	/// </summary>
	public class GMKManager : MonoBehaviour
	{
		void Awake()
		{
			GMK.GameMenuKitManager = this;
		}

		public void LoadScene(string scene, params string[] panels)
		{
			GMK.SceneLoader.StartLoadScene(scene, () =>
			{
				GameObject menu = GameObject.Find("Mainmenu");
				if (menu == null)
				{
					return;
				}

				PanelsManager panelsManager = menu.GetComponent<PanelsManager>();
				foreach (string panel in panels)
				{
					panelsManager.OpenPanelByName(panel);
				}
			});
		}
	}
}
