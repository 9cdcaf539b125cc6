/*
 * Drives a character's Animator through three posture-specific sets of triggers, chosen by the
 * standing, sitting and milking flags. Each enum lists its members in the same order as its
 * trigger array, so an enum value cast to int is the index of its trigger. Start fires the stored
 * state's trigger once the Animator is found, and each setter stores a new index and fires that
 * trigger.
 */
using UnityEngine;

public class PeterAnimationStateController : MonoBehaviour {
	
		
	public enum PeterStandStates {
		Idle,
		Looking,
		Laughing,
		BlowingHorn,
		Clapping,
		Searching,
		ThumbsUp,
		Walking,
		Waving,
		Whistling
	} 
	
	public enum PeterSitStates {
		Idle,
		ThumbsUp,
		Waving
	}
	
	public enum PeterMilkingStates {
		Idle,
		Milking
	}
	
	private string[] standTriggers = { "StandIdle", "StandLook", "StandLaugh" ,
										"StandBlowHorn", "StandClap", "StandSearch",
										"StandThumbsup", "Walk", "StandWave",
										"StandWhistle" };
	
	private string[] sitTriggers = { "SitIdle", "SitThumbsup", "SitWave" };
	
	private string[] milkTriggers = { "MilkIdle", "Milking" };
	
	public bool standing = false;
	public bool sitting = false;
	public bool milking = false;
	
	private int standState = 0;
	private int sitState = 0;
	private int milkingState = 0;
	
	public Animator animator;
    
	
	void Start () {
		animator = gameObject.GetComponent<Animator>();
		// Only the first set flag, checked in stand, sit, milk order, fires a trigger here, while
		// SetState acts on every set flag.
		if (standing) {
			animator.SetTrigger(standTriggers[standState]);
		} else if (sitting) {
			animator.SetTrigger(sitTriggers[sitState]);
		} else if (milking) {
			animator.SetTrigger(milkTriggers[milkingState]);
		}
			
	}
		
	void Update () {
		
	}
	
	public void SetStandState(PeterStandStates state, bool willAnimLoop = false) {
		standState = (int)state;
		animator.SetTrigger(standTriggers[standState]);
	}
	
	public void SetSitState(PeterSitStates state, bool willAnimLoop = false) {
		sitState = (int)state;
		animator.SetTrigger(sitTriggers[sitState]);
	}
	
	public void SetMilkingState(PeterMilkingStates state,  bool willAnimLoop = false) {
		milkingState = (int)state;
		animator.SetTrigger(milkTriggers[milkingState]);
	}
	
	/// <summary>
	/// Fires a trigger for every set flag in sit, stand, milk order, so state must be a valid index
	/// for each of them: 3 selects StandBlowHorn when standing but is past the end of the three sit
	/// triggers.
	/// </summary>
	public void SetState(int state, bool willAnimLoop = false) {
		if (sitting) {
			SetSitState((PeterSitStates) state, willAnimLoop);
		}
		
		if (standing) {
			SetStandState((PeterStandStates) state, willAnimLoop);
		}
		
		if (milking) {
			SetMilkingState( (PeterMilkingStates) state, willAnimLoop );
		}
    }
}
