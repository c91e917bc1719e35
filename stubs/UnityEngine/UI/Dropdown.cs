// Stand-in for the engine's UI Dropdown: the chosen index and the option strings (the host reads options and sets value).
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Dropdown : Selectable
	{
		public List<string> options = new List<string>();

		public int value { get; set; }

		public void AddOptions(List<string> options)
		{
			this.options.AddRange(options);
		}

		public void ClearOptions()
		{
			options.Clear();
		}
	}
}
