// Host-side stand-ins for what Unity does by itself: the pointer events a scene wires to an object, the
// event an animation clip sends while it plays, and the clips that fold a submenu in and out of view.
using UnityEngine;

namespace Example
{
	/// <summary>The scene's pointer wiring: touch 0 going down on the object sends Down to it, lifting that touch sends Up.</summary>
	public class PointerEvents : MonoBehaviour
	{
		public string Down;
		public string Up;
		bool held;
		InputController input;

		void Start() { input = GameObject.FindWithTag("InputController").GetComponent<InputController>(); }

		void Update()
		{
			if (Input.touchCount == 0) return;
			Touch touch = Input.GetTouch(0);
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

	/// <summary>A submenu's fold clips, played by its Animator's triggers: On brings the submenu into view, Off and FoldUp take it out.</summary>
	public class SubmenuClips : MonoBehaviour
	{
		public GameObject Submenu;
		int played;
		Animator animator;

		void Start() { animator = GetComponent<Animator>(); }

		void LateUpdate()
		{
			for (; played < animator.triggers.Count; played++)
			{
				string clip = animator.triggers[played];
				if (clip == "On") Submenu.SetActive(true);
				else if (clip == "Off" || clip == "FoldUp") Submenu.SetActive(false);
			}
		}
	}
}
