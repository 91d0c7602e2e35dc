// Stand-in for Unity's UI: a text that holds its string and a toggle that tells its listeners.
using System;

namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
	}

	public class Toggle : Component {
		bool on = true;
		/// <summary>
		/// Called with the new value each time isOn changes.
		/// </summary>
		public Action<bool> onValueChanged;

		public bool isOn {
			get => on;
			set {
				if (on != value) {
					on = value;
					onValueChanged?.Invoke (value);
				}
			}
		}
	}
}
