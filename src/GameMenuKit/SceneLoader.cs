using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GameMenuKit
{
	/// <summary>
	/// Loads a scene and, once it is the active scene, sends OnLevelLoaded to its objects. Lives on
	/// the persistent object so its coroutine survives the load.
	/// </summary>
	public class SceneLoader : MonoBehaviour
	{
		void Awake()
		{
			GMK.SceneLoader = this;
		}

		public void StartLoadScene(string scene)
		{
			StartLoadScene(scene, null);
		}

		public void StartLoadScene(string scene, Action onLoaded)
		{
			SceneManager.LoadScene(scene);
			StartCoroutine(waitForLoaded(scene, onLoaded));
		}

		IEnumerator waitForLoaded(string scene, Action onLoaded)
		{
			// The load happens at the end of this frame, so even a reload of the same scene waits.
			yield return null;
			while (SceneManager.GetActiveScene().name != scene)
			{
				yield return null;
			}

			GameObject[] objects = (GameObject[])FindObjectsOfType(typeof(GameObject));
			for (int i = 0; i < objects.Length; i++)
			{
				objects[i].SendMessage("OnLevelLoaded", SendMessageOptions.DontRequireReceiver);
			}

			if (onLoaded != null)
			{
				onLoaded();
			}
		}
	}
}
