// Stand-in for the standard assets' bloom image effect: a camera component with plain data; no rendering.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BloomOptimized : MonoBehaviour
	{
		public float threshold;
		public float intensity;
		public float blurSize;
	}
}
