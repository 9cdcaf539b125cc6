/*
 * Makes a PolyNav agent walk to a Target and switches between walk and idle triggers. The first
 * time the player comes within ActivateRadius, measured in the x-y plane, this object registers
 * with the player through an AddTarget message, and the check stops.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour {

	public GameObject Player;
	public Transform Target;

	public string IdleAnimation;
	public string WalkAnimation;
	public Animator MyAnimator;
	public float ActivateRadius;
	private bool Activated;
	private PolyNavAgent _agent;
	
	/// <summary>
	/// Looks up the PolyNavAgent on first use and caches it.
	/// </summary>
	public PolyNavAgent agent
	{
		get {
			if (!_agent) {
				_agent = GetComponent<PolyNavAgent> ();
			}
			return _agent;
		}
	}
	// Use this for initialization
	void Start () {
		Player = GameObject.FindWithTag("Player");
	}
	
	// Update is called once per frame
	void Update()
	{
		if(!Activated)
		{
			Vector3 playerPosition = Player.transform.position;
			playerPosition.z = 0;
			Vector3 ownPosition = transform.position;
			ownPosition.z = 0;

			float distance = Vector3.Distance(ownPosition, playerPosition);
			if(distance<= ActivateRadius)
			{
				Activated = true;
				Player.SendMessage("AddTarget", gameObject);
			}
		}
		if(Target)
		agent.SetDestination(Target.position);
		// The walk trigger fires on every frame the agent moves and the idle trigger while it is
		// still; an empty name skips the trigger.
		if(agent.currentSpeed >0)
		{
			if(WalkAnimation.Length>0)
				MyAnimator.SetTrigger(WalkAnimation);
		}
		else
		{
			if(IdleAnimation.Length >0)
				MyAnimator.SetTrigger(IdleAnimation);
		}
	}
	void SetTarget(Transform TO)
	{
		Target = TO;
	}
}
