// Stand-in for the Unity engine (the game's host, which can't be had here): the UI components and
// UnityEvent. Nothing is drawn; a host clicks a button with Click().
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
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
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		float fill = 1f;

		public Sprite sprite;

		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>The host's click: it reaches onClick only on an active, interactable button.</summary>
		public void Click()
		{
			if (isActiveAndEnabled && interactable)
			{
				onClick.Invoke();
			}
		}
	}
}
