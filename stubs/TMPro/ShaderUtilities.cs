// Stand-in for the text mesh library's ShaderUtilities: the two shader property ids the scripts use, as distinct ints.
namespace TMPro
{
	public static class ShaderUtilities
	{
		public static int ID_FaceDilate { get { return 1; } }
		public static int ID_OutlineSoftness { get { return 2; } }
	}
}
