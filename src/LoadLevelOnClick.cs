using UnityEngine;
using System.Collections;

/// <summary>
/// Loads a level according to the given script
/// </summary>
public class LoadLevelOnClick : MonoBehaviour 
{
	public int LevelNo;					// Given level number
	public float AppearIndex;			// Moment the character appears
	
	public string StartState;			// Animation trigger for the start state
	public string StartStateField;		// Animation trigger field for the start state
	public float StartStateIndex;		// Animation trigger index for the start state
	
	public string OnTouchState;			// Animation trigger for the ontouch state
	public string OnTouchStateField;	// Animation trigger field for the ontouch state
	public float OnTouchStateIndex;		// Animation trigger index for the ontouch state

	public GameObject Character;		// Character's gameobject
	public Animator MyAnimator;			// Character's animator component
	public SkinnedMeshRenderer MyRenderer;	// Character's renderer
	
	InputController _InputControl;
	
	bool Selected;
	
	/// <summary>
	/// Gets the input controller on first access
	/// </summary>
	public InputController InputControl
	{
		get
		{
			if (_InputControl==null)
				_InputControl = GameObject.FindWithTag("InputController").GetComponent<InputController>();
			return _InputControl;
		}
	}
	
	/// <summary>
	/// Note: Not used
	/// </summary>
	void Start () 
	{
	}
	
	/// <summary>
	/// Starts the load level coroutine on enable.
	/// </summary>
	void OnEnable()
	{
		StartCoroutine(TriggerStart());
	}

	void Update () 
	{
		// Swipe frames are ignored so that dragging across a character does not select it.
		if (InputControl.SwipedRight || InputControl.SwipedLeft)
			return;
		
		// on tap
		if (InputControl.OnTapped(Character))
		{
			if (!Selected)
			{
				StartCoroutine(DoAction());
			}
		}
	}
	
	void SetSelected()
	{
		Selected = true;
	}
	
	void DeSelect()
	{
		Selected=false;
	}
	
	/// <summary>
	/// If the load level action is valid, disables the other levels
	/// by setting the parent's child selected to true.
	/// 
	/// Then triggers the ontouch animation and after it completes triggers the
	/// on start animation
	/// </summary>
	IEnumerator DoAction()
	{
		float AnimTime = 0;
		if (LevelNo>=0)
		{
			// A negative LevelNo only plays the animations; it never marks the siblings as
			// selected and never loads a level.
			Selected=true;
			// Every sibling gets SetSelected, so the other characters stop taking taps while this
			// one runs.
			transform.parent.BroadcastMessage("SetSelected");
		}
		if (OnTouchState.Length!=0)
		{
			MyAnimator.SetFloat(OnTouchStateField , OnTouchStateIndex);
			MyAnimator.SetBool(OnTouchState,true);
			// The length is read right after SetBool, so it may still be the length of the
			// previous state until the animator transitions.
			AnimTime = MyAnimator.GetCurrentAnimatorStateInfo(0).length;
		}
		
		// When OnTouchState is empty, AnimTime stays 0 and the start animation begins on the next
		// frame.
		yield return new WaitForSeconds(AnimTime);
		MyAnimator.SetFloat(StartStateField , StartStateIndex);
		MyAnimator.SetBool(StartState,true);
		if (LevelNo>=0)// load level if a valid index
			GameManager.Instance.LoadLevel(LevelNo);
	}
	
	void MyAction()
	{
		if (OnTouchState.Length!=0)
		{
			MyAnimator.SetBool(OnTouchState,true);
			MyAnimator.SetFloat(OnTouchStateField , OnTouchStateIndex);
		}
	}

	/// <summary>
	/// Initial settings, triggers the on touch and start animations
	/// and makes the character visible after the specific
	/// time set by the AppearIndex variable
	/// </summary>
	IEnumerator TriggerStart()
	{
		// Initialization
		MyAnimator = GetAnimator();
		MyRenderer = GetRenderer();
		// Taps are checked against the renderer's object, not this one, so a renderer must exist
		// or this throws.
		Character = MyRenderer.gameObject;
		float AnimTime = 1;
		
		// Taps are blocked until AppearIndex seconds pass and the character becomes visible.
		Selected = true;	// Disables the other mini games in the level
		MyRenderer.enabled = false;
		
		// Call init animation
		if (OnTouchState.Length!=0)
		{
			MyAnimator.SetBool(OnTouchState,true);
			MyAnimator.SetFloat(OnTouchStateField , OnTouchStateIndex);
			// AnimTime is computed but never used; only AppearIndex controls the delay.
			AnimTime = GetAnimationTime();
		}
		if (StartState.Length!=0)
		{
			MyAnimator.SetBool(StartState,true);
			MyAnimator.SetFloat(StartStateField , StartStateIndex);
		}
		
		yield return new WaitForSeconds(AppearIndex);
		MyRenderer.enabled = true;	// Make character visible
		Selected = false;
	}
	
	/// <summary>
	/// Returns the current animation time of the character
	/// </summary>
	float GetAnimationTime()
	{
		return this.MyAnimator.GetCurrentAnimatorStateInfo(0).length;
	}
	
	// Gets animator component of the child
	Animator GetAnimator()
	{
		Animator MyAnim = GetComponent<Animator>();
		// GetComponentsInChildren also returns this object's own component first, so the loop
		// picks the first animator found in the hierarchy.
		foreach (Animator g in transform.GetComponentsInChildren<Animator>())
		{
			if(g != null)
			{
				MyAnim = g;
				break;
			}
		}
		return MyAnim;
	}
	
	// Gets the renderer of the child
	SkinnedMeshRenderer GetRenderer()
	{
		SkinnedMeshRenderer MyRend = GetComponent<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer g in transform.GetComponentsInChildren<SkinnedMeshRenderer>())
		{
			if(g != null)
			{
				MyRend = g;
				break;
			}
		}
		return MyRend;
	}
}
