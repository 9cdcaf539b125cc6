/*
 * Maps each pose's enum states to Animator trigger names for a character that can stand, sit or
 * milk. An enum value is used directly as the index into its trigger array, so each enum and array
 * must keep the same order and length. Start fires the opening trigger for the first pose flag
 * set, checked standing, then sitting, then milking. The Set methods store the index and fire its
 * trigger, and SetState casts one raw number into every pose whose flag is set.
 */
using UnityEngine;

public class HeidiAnimationStateController : MonoBehaviour {

	public bool standing;
	public bool sitting;
	public bool milking;

	public enum HeidiStandStates {Idle, ThumbsUp, Searching, Yawning, Clapping, Giggling, Waving, Food};
	public enum HeidiSitStates {Idle, Looking, Giggling, Waving};
	public enum HeidiMilkingStates {Idle, Milking};

	/// <summary>
	/// These start at 0, so Start fires each array's Idle trigger.
	/// </summary>
	private int standState;
	private int sitState;
	private int milkingState;
	public Animator animator;
	private string[] milkingTriggers = {"MilkIdle","Milking"};
	private string[] sittingTriggers = {"SitIdle","SitLook","SitGiggle","SitWave"};
	private string[] standingTriggers = {"StandIdle","StandThumbsUp","StandSearch", "StandYawn", "StandClap","StandGiggle", "StandWave", "StandFood"};

	// Use this for initialization
	void Start ()
	{
		animator = gameObject.GetComponent<Animator>();

		if(standing)
		{
			animator.SetTrigger (standingTriggers[standState]);
		}

		else if(sitting)
		{
			animator.SetTrigger(sittingTriggers[sitState]);
		}

		else if(milking)
		{
			animator.SetTrigger (milkingTriggers[milkingState]);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void SetStandState(HeidiStandStates state, bool willAnimLoop = false)
	{
		standState = (int)state;
		animator.SetTrigger (standingTriggers[standState]);
	}
	
	public void SetSitState(HeidiSitStates state, bool willAnimLoop = false)
	{
		sitState = (int)state;
		animator.SetTrigger (sittingTriggers[sitState]);
	}

	public void SetMilkingState(HeidiMilkingStates state, bool willAnimLoop = false)
	{
		milkingState = (int)state;
		animator.SetTrigger (milkingTriggers[milkingState]);
	}

	/// <summary>
	/// The number is cast without a range check: 1 gives Looking when sitting, ThumbsUp when
	/// standing and Milking when milking, and with several flags set each trigger fires.
	/// </summary>
	public void SetState(int state, bool willAnimLoop = false)
	{
		// There is no fallback state if the character doesnt stand nor sit
		if(sitting)
		{
			SetSitState ((HeidiSitStates)state, willAnimLoop);
		}
		if(standing)
		{
			SetStandState((HeidiStandStates)state, willAnimLoop);
		}
		if(milking)
		{
			SetMilkingState((HeidiMilkingStates)state, willAnimLoop);
		}
	}
}
