/*
 * Cycles the Animator through Triggers, firing the first at Start and the next each time
 * InputController reports a tap on Model; an empty list sets nothing.
 */
using UnityEngine;

public class ChangeAnimation : MonoBehaviour {
	
	public GameObject Model;
	public string[] Triggers;
	
	private InputController InputControl;
	private Animator MyAnimator;
	private int AnimCounter;
	// Use this for initialization
	void Start () {
		InputControl = GameObject.FindWithTag("InputController").GetComponent<InputController>();
		MyAnimator = GetComponent<Animator>();
		AnimCounter = 0;
		if(Triggers.Length > 0) {
			MyAnimator.SetTrigger(Triggers[AnimCounter]);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(InputControl.OnTapped(Model)) {
			if(Triggers.Length > 0) {
				AnimCounter++;
				// Wraps after the last entry; with three triggers taps give 1, 2, 0, 1.
				if(AnimCounter > (Triggers.Length-1)) {
					AnimCounter=0;
				}
				MyAnimator.SetTrigger(Triggers[AnimCounter]);
			}
		}
	}
}
