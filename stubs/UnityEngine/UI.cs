// Stand-in for the Unity engine: the UI elements the game uses, as plain state, and UnityEvent.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private readonly List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { _listeners.Add(call); }

		public void Invoke()
		{
			foreach(UnityAction call in _listeners.ToArray())
			{
				call();
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class RawImage : Graphic { }

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }

		/// <summary>
		/// Read-only in this stub, unlike Unity's Button, whose onClick also has a setter to
		/// replace the event.
		/// </summary>
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}
}
