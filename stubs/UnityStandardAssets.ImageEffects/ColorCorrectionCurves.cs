// Stand-in for the standard assets' colour correction image effect: a camera component with plain data; no rendering.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class ColorCorrectionCurves : MonoBehaviour
	{
		public float saturation = 1f;
	}
}
