using UnityEngine;

namespace GameMenuKit
{
	/// <summary>
	/// The panels are the children of this object: opening one by name hides the others.
	/// </summary>
	public class PanelsManager : MonoBehaviour
	{
		public void OpenPanelByName(string panelName)
		{
			if (transform.Find(panelName) == null)
			{
				Debug.Log("No panel " + panelName);
				return;
			}

			foreach (Transform panel in transform)
			{
				panel.gameObject.SetActive(panel.name == panelName);
			}
		}
	}
}
