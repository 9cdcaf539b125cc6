/*
 * Moves the object toward a randomly chosen child of Path, adds a cosine bob on y, and picks a new
 * child on arrival. Start records the starting scale and the first target. Update moves and bobs
 * the object each frame. On arrival, NextTarget waits, longer if the target's name contains
 * "Land", then picks the next child. ChangeDirection mirrors the x scale so the object faces its
 * target.
 */
using UnityEngine;
using System.Collections;

public class ButterflyController : MonoBehaviour {
	
	public Transform Path;
	public float Speed;
	public float HoverSpeed = 3f;
	public float HoverHeight = 0.5f;
	public float HoverOffset;
		
	private Transform Target;	
	/// <summary>
	/// Stays true for the whole NextTarget coroutine, so Update neither moves the object nor starts
	/// a second coroutine during the wait.
	/// </summary>
	private bool Processing;
	
	private Vector3 InitScale;
	
	void Start () {
		InitScale = transform.localScale;
		GetTarget();
	}
	
	void Update () {
		if(Processing) {
			return;
		}
		
		transform.position = Vector3.MoveTowards(transform.position,Target.position,Speed*Time.deltaTime);
		
		// Arrival is measured on the moved position, before the bob is added.
		float Distance = Vector3.Distance(transform.position,Target.position);
		
		// Hover effect
		Vector3 Position = transform.position;
		// The cosine is mapped from -1..1 to 0..1 and then scaled, so the lift ranges from 0 (cos
		// = -1) to HoverHeight (cos = 1); HoverOffset shifts the phase per instance.
		Position.y = transform.position.y + (((Mathf.Cos((Time.time + HoverOffset)*HoverSpeed)+1f)/2f)*HoverHeight);
		transform.position = Position;
		
		// MoveTowards lands exactly on the target once the remaining distance is within one step,
		// so zero is reachable.
		if(Distance <=0) {
			StartCoroutine(NextTarget());
		}
		
	}
	
	void GetTarget() {
		System.Random RandomGen = new System.Random();
		int TargetIndex = RandomGen.Next(0, Path.childCount);
		Target = Path.GetChild(TargetIndex);
		ChangeDirection();
	}
	
	IEnumerator NextTarget() {
		
		Processing = true;
		
		System.Random RandomGen = new System.Random();
		
		float WaitTime = 0f;
		if(Target.name.Contains("Land")) {
			// The upper bound of Next is exclusive, so the wait is 3 or 4 seconds.
			WaitTime = RandomGen.Next(3,5);
		}
		
		yield return new WaitForSeconds(WaitTime);
		
		int TargetIndex = RandomGen.Next(0, Path.childCount);
		Target = Path.GetChild(TargetIndex);
		ChangeDirection();
		Processing = false;
	}
	
	void ChangeDirection() {
		// A positive x means the target lies to the left, so x is negated; starting from InitScale
		// keeps repeated flips from compounding.
		Vector3 Dir = (transform.position - Target.position).normalized;
		
		Vector3 TempScale = InitScale;
		if(Dir.x > 0) {
			TempScale.x *= -1;
		}
		
		transform.localScale = TempScale;
	}
}
