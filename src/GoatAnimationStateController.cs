using UnityEngine;

/// <summary>
/// Drives goat animation triggers; the enum order has to match the trigger arrays index for index.
/// </summary>
public class GoatAnimationStateController : MonoBehaviour {

	public bool standing;
	public bool sitting;

	public enum GoatStandStates {Idle, ShakingHead, Chewing, Bleating, Walking, Eating};
	public enum GoatSitStates {Idle, ShakingHead, Looking, Sleeping, Bleating};
	public enum GoatAnimationState {ShakingHead, Bleating};

	private int standState;
	private int sitState;
	public Animator animator;
	private string[] standingTriggers = {"StandIdle","StandShakeHead","StandChew", "StandBleat", "Walk", "StandEat"};
	private string[] sitTriggers = {"SitIdle","SitShakeHead","SitLook", "Sleep", "SitBleat"};
    private float IdleSpeed = 1.0f;

	// Use this for initialization
	void Start ()
	{
		animator = GetComponent<Animator>();

		if(sitting)
		{
			animator.SetTrigger(sitTriggers[sitState]);
		}

		else if(standing)
		{
			animator.SetTrigger (standingTriggers[standState]);
		}
        // Only the idle state plays at a random speed between 0.4 and 1, so idle goats fall out of
        // step with each other.
        IdleSpeed = Random.Range(0.4f, 1.0f);
        if(sitState == 0 && standState == 0)
        {
            animator.speed = IdleSpeed;
        }
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void SetStandState(GoatStandStates state, bool willAnimLoop = false)
	{
		standState = (int)state;
		animator.SetTrigger (standingTriggers[standState]);
	}

	public void SetSitState(GoatSitStates state, bool willAnimLoop = false)
	{
		sitState = (int)state;
		animator.SetTrigger (sitTriggers[sitState]);
	}

	public void SetState(int state, bool willAnimLoop = false)
	{
		// There is no fallback state if the character doesnt stand nor sit
		if(sitting)
		{
			SetSitState((GoatSitStates)state, willAnimLoop);
		}
		if(standing)
		{
			SetStandState((GoatStandStates)state, willAnimLoop);
		}
        // Any state other than idle resets the speed to 1.
        animator.speed = (sitState == 0 && standState == 0) ? IdleSpeed : 1.0f;
	}

	/// <summary>
	/// Plays the named state in the current pose; the stand and sit enums number it differently, so
	/// it is matched by name.
	/// </summary>
	public void SetState(GoatAnimationState state, bool willAnimLoop = false)
	{
		if(sitting)
		{
			SetSitState((GoatSitStates)System.Enum.Parse(typeof(GoatSitStates), state.ToString()), willAnimLoop);
		}
		if(standing)
		{
			SetStandState((GoatStandStates)System.Enum.Parse(typeof(GoatStandStates), state.ToString()), willAnimLoop);
		}
        animator.speed = (sitState == 0 && standState == 0) ? IdleSpeed : 1.0f;
	}
}
