// Stand-in for Unity's UI package (UnityEngine.UI) and TextMesh Pro (TMPro): plain components that
// hold what the scripts set, with no drawing behind them.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class RawImage : MonoBehaviour
	{
		public Texture texture;
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
	}

	/// <summary>A slider whose value stays within minValue and maxValue.</summary>
	public class Slider : MonoBehaviour
	{
		public float minValue = 0;
		public float maxValue = 1;
		float current;

		public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
	}
}

namespace TMPro
{
	using UnityEngine;

	public enum TextAlignmentOptions
	{
		Center = 514
	}

	public class TMP_Text : MonoBehaviour
	{
		public string text;
		public float fontSize = 36;
		public Color color = Color.white;
		public TextAlignmentOptions alignment;
	}

	public class TextMeshProUGUI : TMP_Text { }

	public class TextMeshPro : TMP_Text { }
}
