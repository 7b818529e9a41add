// Stand-in for the Unity engine (UnityEngine.UI): UI components that keep their values; the host reads
// and sets them. Also the namespaces UnityEngine.EventSystems and UnityEngine.Networking.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public string text { get; set; } = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class RawImage : Graphic
	{
		public Texture texture { get; set; }
	}

	public class Selectable : MonoBehaviour { }

	public class Button : Selectable { }

	public class Slider : Selectable
	{
		float current;

		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
	}

	public class Toggle : Selectable
	{
		bool on;
		public ToggleEvent onValueChanged = new ToggleEvent();

		// A change calls the wired calls, as a click does.
		public bool isOn
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}

		public class ToggleEvent : Events.UnityEvent<bool> { }
	}

	public class InputField : Selectable
	{
		public string text { get; set; } = string.Empty;
	}
}

namespace UnityEngine.EventSystems
{
	internal static class Placeholder { }
}

namespace UnityEngine.Networking
{
	internal static class Placeholder { }
}
