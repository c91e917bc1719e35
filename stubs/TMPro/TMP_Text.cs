// Stand-in for the text mesh library's TMP_Text: plain text and size data; nothing is drawn.
// fontSize is the size the host says the text fits at; with auto sizing on it is capped by fontSizeMax.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		private float m_fontSize = 36f;
		private Material m_fontMaterial;

		public string text { get; set; } = "";

		public bool enableAutoSizing { get; set; }

		public float fontSize
		{
			get { return enableAutoSizing && m_fontSize > fontSizeMax ? fontSizeMax : m_fontSize; }
			set { m_fontSize = value; }
		}

		public float fontSizeMax { get; set; } = 72f;

		public int maxVisibleCharacters { get; set; } = 99999;

		public Material fontMaterial
		{
			get
			{
				if (m_fontMaterial == null)
					m_fontMaterial = new Material();
				return m_fontMaterial;
			}
		}

		public void ForceMeshUpdate()
		{
		}
	}
}
