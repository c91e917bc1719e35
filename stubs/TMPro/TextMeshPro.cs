// Stand-in for the text mesh library's world-space text component: a type only.
namespace TMPro
{
	public class TextMeshPro : TMP_Text
	{
	}
}
