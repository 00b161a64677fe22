// Stand-in for Unity's UI package (UnityEngine.UI), its events (UnityEngine.Events) and TextMesh Pro
// (TMPro): plain components that hold what the scripts set, with no drawing behind them.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>The calls a scene hands a button; Invoke makes them in the order they were added.</summary>
	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke()
		{
			foreach (UnityAction call in calls.ToArray()) call();
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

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
		public UnityEvent onClick = new UnityEvent();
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
