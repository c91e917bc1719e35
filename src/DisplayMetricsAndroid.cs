using UnityEngine;

// The screen's display metrics. Width and height come from Screen; the densities are the
// baseline density (1, 160 dpi), as the engine here reports no dpi.
public static class DisplayMetricsAndroid {

	public static float Density { get { return 1f; } }
	public static int DensityDPI { get { return 160; } }
	public static float ScaledDensity { get { return 1f; } }
	public static int WidthPixels { get { return Screen.width; } }
	public static int HeightPixels { get { return Screen.height; } }
	public static float XDPI { get { return 160f; } }
	public static float YDPI { get { return 160f; } }
}
