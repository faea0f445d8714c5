/*
 * Stand-ins for Unity's UI (Text, Slider), TextMeshPro's TextMeshProUGUI and Standard Assets' car
 * controllers: plain components that hold what the scripts set. The host drives a car while its
 * controller is enabled.
 */
using UnityEngine;

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Slider : Component
	{
		public float value;
	}
}

namespace TMPro
{
	public class TextMeshProUGUI : Component
	{
		public string text;
	}
}

namespace UnityStandardAssets.Vehicles.Car
{
	public class CarController : MonoBehaviour { }
	public class CarAIControl : MonoBehaviour { }
}
