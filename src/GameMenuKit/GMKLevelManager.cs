/*
 * Registers itself as GMK.LevelManager on Awake and does nothing else.
 */
using UnityEngine;

namespace GameMenuKit
{
	public class GMKLevelManager : MonoBehaviour
	{
		void Awake()
		{
			GMK.LevelManager = this;
		}
	}
}
