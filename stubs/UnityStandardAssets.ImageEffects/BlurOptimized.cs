// Stand-in for the standard assets' blur image effect: a camera component with plain data; no rendering.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : MonoBehaviour
	{
		public int downsample;
		public float blurSize;
		public int blurIterations;
	}
}
