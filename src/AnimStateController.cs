/*
 * Copies public sitting and standing flags and two numeric state values onto an Animator every
 * frame, under the parameters Sitting, Standing, SitState and StandState. The two setters also
 * push a new state at once, so the Animator does not wait for the next Update.
 */
using UnityEngine;

public class AnimStateController : MonoBehaviour {
	public Animator animator;
	public bool isStanding;
	public bool isSitting = true;
	public float sitState;
	public float standState;

	public enum SitStates
	{
		Idle = 0,
		Chewing = 1,
		ShakingHead = 2,
		Bleating = 3,
	}
	public enum StandStates
	{
		Idle = 0,
		Chewing = 1,
		Bleating = 2,
	}
		
	void Start () 
	{
		// Start replaces any Animator assigned in the inspector with the one on this GameObject.
		animator = GetComponent<Animator> ();
		animator.SetFloat ("SitState", sitState);
		animator.SetFloat ("StandState", standState);
	}

	void Update () 
	{
		animator.SetBool ("Sitting", isSitting);
		animator.SetBool ("Standing", isStanding);

		animator.SetFloat ("SitState", sitState);
		animator.SetFloat ("StandState", standState);
	}

	public void SetSitState(SitStates state)
	{
		// The enum's integer becomes the float parameter: SitStates.Bleating gives 3, while
		// StandStates.Bleating gives 2.
		sitState = (int)state;
		animator.SetFloat ("SitState", sitState);
	}

	public void SetStandState(StandStates state)
	{
		standState = (int)state;
		animator.SetFloat ("StandState", standState);
	}
}
