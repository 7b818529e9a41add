// Stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects): the depth of
// field camera effect, a behaviour that only keeps its `enabled` flag (nothing is rendered).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class DepthOfField : MonoBehaviour { }
}
