// Stand-in for the engine's UI InputField: the text plus its two events; the host invokes the events to play the user typing.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string> { }
		public class SubmitEvent : UnityEvent<string> { }

		public string text { get; set; } = "";

		public OnChangeEvent onValueChanged { get; } = new OnChangeEvent();
		public SubmitEvent onEndEdit { get; } = new SubmitEvent();
	}
}
