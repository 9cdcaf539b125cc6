/*
 * Gives other scripts a single call, Rotate, that fires the "rotate" trigger on this object's
 * Animator.
 */
using UnityEngine;

public class MemoryPieceAnimationStateController : MonoBehaviour {
	
	public Animator animator;
		
	void Start () {	
		animator = gameObject.GetComponent<Animator>();		
	}
	
	public void Rotate() {
		animator.SetTrigger("rotate");
	}

	void Update () {
		
	}
}
