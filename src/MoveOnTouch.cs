/*
 * Drives a character with a PolyNavAgent toward a touch that lands within TouchRadius, and sets
 * walk or idle Animator triggers from the agent's speed. AddTarget chains collected objects into a
 * follow line. Once TargetCount equals TotalGoats, coming within 2 units of HomeObject loads level
 * 0.
 */
using UnityEngine;

[RequireComponent(typeof(PolyNavAgent))]
public class MoveOnTouch : MonoBehaviour
{
	public Transform Character;
	public string IdleAnimation;
	public string WalkAnimation;
	public string CollectAnimation;
	public string EndAnimation;
	public int TotalGoats;
	public GameObject VictoryScreen;
	public Transform HomeObject;

	private PolyNavAgent _agent;
	public PolyNavAgent agent
	{
		get
		{
			if (!_agent)
			{
				_agent = GetComponent<PolyNavAgent>();
			}
			return _agent;
		}
	}
	
	public Animator MyAnimator;
	public Transform TargetObject;
	
	//How close to touch the object to make it move towars
	public float TouchRadius;

	public float ScaleMinimum;

	public float ScaleMaximum;

	private float Height;
	private float ZPos;

	private int TargetCount = 0;

	private InputController InputControl;
	
	// Use this for initialization
	void Start ()
	{
		InputControl = GameObject.FindWithTag ("InputController").GetComponent<InputController> ();
		Height = InputControl.GameTopExtent * 2;
	}


	void Update ()
	{
		// Equality is exact, so the home check only runs when the count matches TotalGoats.
		if (TargetCount == TotalGoats)
		{
			float dist = Vector3.Distance(transform.position, HomeObject.position);

			Debug.Log(dist);

			if(dist <= 2)
			{
				GameManager.Instance.LoadLevel(0);
				return;
			}
		}

		if (InputControl.IsTouching)
		{
			Vector3 touch_position = InputControl.GameWorldPosition;
			// Zeroing z on both points makes the radius test two-dimensional.
			touch_position.z = 0f;
			
			
			Vector3 my_position = transform.position;
			my_position.z = 0;
			
			float distance = Vector3.Distance (my_position, touch_position);
			if (distance <= TouchRadius) 
			{
			// A touch outside the radius does not redirect the agent, but the animation triggers
			// below still update.
			agent.SetDestination((Vector2)touch_position);
			}
			if(agent.currentSpeed > 0)
			{
				if (WalkAnimation.Length > 0) 
				{
					MyAnimator.SetTrigger(WalkAnimation);
				}
			}
			else
			{
				if(IdleAnimation.Length > 0)
				{
					MyAnimator.SetTrigger(IdleAnimation);
				}
			}
		} 
		else 
		{
			if(IdleAnimation.Length > 0)
			{
				MyAnimator.SetTrigger(IdleAnimation);
			}
		}
	}

	/// <summary>
	/// The first object follows this character and each later one follows the one added before it;
	/// the third follows the second. TargetObject then becomes the newest object.
	/// </summary>
	void AddTarget(GameObject TO)
	{

		TargetCount++;
		if (TargetCount == 1) 
		{
			TO.SendMessage("SetTarget", transform);
		}
		else 
		{
			TO.SendMessage("SetTarget", TargetObject);
		}

		TargetObject = TO.transform;

	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, TouchRadius);
	}

	void OnDestinationReached()
	{
	}

	void OnDestinationInvalid()
	{
	}
}
