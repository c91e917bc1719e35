// Stand-in for the text mesh library's UI text component: a type only.
namespace TMPro
{
	public class TextMeshProUGUI : TMP_Text
	{
	}
}
