// Host-side stand-ins for what Unity sends by itself: the pointer events a scene wires to an object,
// and the event an animation clip sends while it plays.
using UnityEngine;

namespace Example
{
	/// <summary>The scene's pointer wiring: touch 0 going down on the object sends Down to it, lifting that touch sends Up.</summary>
	public class PointerEvents : MonoBehaviour
	{
		public string Down;
		public string Up;
		bool held;

		void Update()
		{
			if (Input.touchCount == 0) return;
			Touch touch = Input.GetTouch(0);
			InputController input = GameObject.FindWithTag("InputController").GetComponent<InputController>();
			if (touch.phase == TouchPhase.Began && input.GetScreenRect(gameObject).Contains(touch.position))
			{
				held = true;
				SendMessage(Down);
			}
			else if (held && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled))
			{
				held = false;
				SendMessage(Up);
			}
		}
	}

	/// <summary>An animation clip's event: the clip starts when the object shows, and sends Event after Seconds.</summary>
	public class ClipEvent : MonoBehaviour
	{
		public string Event;
		public float Seconds;

		void OnEnable() { Invoke("Send", Seconds); }

		void Send() { SendMessage(Event); }
	}
}
