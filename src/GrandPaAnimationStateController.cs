/*
 * Maps each pose's enum states to Animator trigger names for a character that can stand, sit, milk
 * or sleep. An enum value is used directly as the index into its trigger array, so each enum and
 * array must keep the same order and length. Start fires one opening trigger for the first pose
 * flag set, and the sleep trigger as well when sleeping is set. SetState casts a raw number into
 * every pose whose flag is set.
 */
using UnityEngine;

public class GrandPaAnimationStateController : MonoBehaviour {

	public bool standing;
	public bool sitting;
	public bool milking;
	public bool sleeping;

	public enum GrandPaStandStates {Idle, Looking, SayingHey, ThumbsUp, Searching};
	public enum GrandPaSitStates {Idle, Waving};
	public enum GrandPaMilkingStates {Idle, Milking};

	/// <summary>
	/// These start at 0, so Start fires each array's first trigger, the Idle one.
	/// </summary>
	private int standState;
	private int sitState;
	private int milkingState;
	public Animator animator;
	private string[] standingTriggers = {"StandIdle","StandLook", "StandHey", "StandThumbsUp", "StandSearch"};
	private string[] sitTriggers = {"SitIdle", "SitWave"};
	private string[] milkingTriggers = {"MilkIdle", "Milking"};
	private string sleepingTrigger = "Sleeping";
	
	// Use this for initialization
	void Start ()
	{
		animator = gameObject.GetComponent<Animator>();

		// The else-if chain gives standing priority over sitting, and sitting over milking, when
		// several flags are set.
		if(standing)
		{
			animator.SetTrigger (standingTriggers[standState]);
		}
		
		else if(sitting)
		{
			animator.SetTrigger(sitTriggers[sitState]);
		}

		else if(milking)
		{
			animator.SetTrigger (milkingTriggers[milkingState]);
		}

		// Sleeping sits outside the pose chain, so a sleeping character with a pose flag gets both
		// triggers, sleep last.
		if(sleeping)
		{
			animator.SetTrigger (sleepingTrigger);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void SetStandState(GrandPaStandStates state, bool willAnimLoop = false)
	{
		standState = (int)state;
		animator.SetTrigger (standingTriggers[standState]);
	}
	
	public void SetSitState(GrandPaSitStates state, bool willAnimLoop = false)
	{
		sitState = (int)state;
		animator.SetTrigger (sitTriggers[sitState]);
	}

	public void SetMilkingState(GrandPaMilkingStates state, bool willAnimLoop = false)
	{
		milkingState = (int)state;
		animator.SetTrigger (milkingTriggers[milkingState]);
	}

	public void SetSleepingState()
	{
		animator.SetTrigger (sleepingTrigger);
	}

	/// <summary>
	/// The number is cast without a range check: 1 gives Waving when sitting, Looking when standing
	/// and Milking when milking, and with several flags set each matching trigger fires in that
	/// order.
	/// </summary>
	public void SetState(int state, bool willAnimLoop = false)
	{
		// There is no fallback state if the character doesnt stand nor sit
		if(sitting)
		{
			SetSitState ((GrandPaSitStates)state, willAnimLoop);
		}
		if(standing)
		{
			SetStandState((GrandPaStandStates)state, willAnimLoop);
		}
		if(milking)
		{
			SetMilkingState((GrandPaMilkingStates)state, willAnimLoop);
		}
	}
}
