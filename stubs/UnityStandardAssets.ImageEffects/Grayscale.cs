// Stand-in for the standard assets' greyscale image effect: a camera component that can be enabled or disabled; no rendering.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Grayscale : MonoBehaviour
	{
	}
}
