using UnityEngine;

public class DefaultTrigger : MonoBehaviour {
	
	public string _DefaultTrigger;
	
	private Animator _Animator;
	// Use this for initialization
	void Start () {
		_Animator = GetComponent<Animator>();
		// An empty name skips the trigger; the same rule applies when the object is re-enabled.
		if(_DefaultTrigger.Length > 0) {
			_Animator.SetTrigger(_DefaultTrigger);
		}
		
	}
	
	void OnEnable() {
		if(!_Animator) {
			_Animator = GetComponent<Animator>();
		}
		
		if(_DefaultTrigger.Length > 0) {
			_Animator.SetTrigger(_DefaultTrigger);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
