// Stand-in for the standard assets' screen overlay image effect: a camera component that can be enabled or disabled; no rendering.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class ScreenOverlay : MonoBehaviour
	{
	}
}
