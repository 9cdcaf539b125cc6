using UnityEngine;
using System.Collections;

/// <summary>
/// Creates HUB level with Swiping feature 
/// and BackGround repeater
/// </summary>
public class HUBController : MonoBehaviour 
{
	public SpriteRenderer Bg_01;
	public SpriteRenderer Bg_02;
	public GameObject[] Actions;
	public Sprite[] BgSprites;
	public float FadeSpeed;
	
	public int CurrentIndex;
	Color FullAlpha = new Color(1,1,1,0);	// Imperceptive Color
	Color Opaque = new Color(1,1,1,1);		// Visible color
	
	InputController InputControl;	// Used for swiping
	bool Changing;
	
	/// <summary>
	/// Gets the input controller as readonly variable
	/// </summary>
	public InputController _InputControl
	{
		get
		{
			if (InputControl==null)
				InputControl = GameObject.FindWithTag("InputController").GetComponent<InputController>();
			return InputControl;
		}
	}
	
	/// <summary>
	/// Calls the Start function of Unity
	/// </summary>
	void Start()
	{
		SetIndex();	
	}
	
	/// <summary>
	/// Calls every frame
	/// </summary>
	void Update()
	{
		// Swiping
		if (_InputControl.SwipedRight || InputControl.SwipedLeft)
		{
			// A registered swipe shorter than one unit horizontally is ignored for this frame.
			if (Mathf.Abs(InputControl.SwipeDelta.x)<1)
				return;
		}
		
		if (_InputControl.IsTouching)
		{
			// While a finger is down, horizontal movement under 10 units skips the whole frame,
			// including swipe handling.
			if (Mathf.Abs(InputControl.InputDelta.x)<10)
				return;
		}

		if (_InputControl.SwipedRight)
		{
			if (!Changing)
				StartCoroutine(DoPrevious());
		}
		if (_InputControl.SwipedLeft)
		{
			if (!Changing)
				StartCoroutine(DoNext());
		}
	}
	
	/// <summary>
	/// Updates the scene according to the CurrentIndex
	/// </summary>
	void SetIndex()
	{
		// Bg_01 always ends a transition opaque with the current sprite, and Bg_02 ends fully
		// transparent, so each fade starts from the same state.
		Bg_01.sprite = BgSprites[CurrentIndex];
		Bg_01.color = Opaque;
		Bg_02.color = FullAlpha;
		// Creates the actions on the scene
		ActivateActions();
	}
	
	/// <summary>
	/// After a right swipe, if not in the first position,
	/// update the CurrentIndex number and call the necessary functions
	/// in order to update the background and the current actions
	/// </summary>
	IEnumerator DoPrevious()
	{		
		Changing = true;
		// At index 0 the decrement is undone and Changing is cleared, so nothing fades and
		// SetIndex is not called.
		CurrentIndex--;
		if (CurrentIndex<0)
		{
			CurrentIndex = 0;
			Changing = false;
		}
		
		if (Changing)
		{
			DeActivateActions();
			Bg_02.sprite = BgSprites[CurrentIndex];
		}
		
		while (Changing)
		{
			// With FadeSpeed 2 at 60 fps each frame moves about 0.033 alpha, so a full cross-fade
			// takes about half a second.
			float OpacityNow = Time.deltaTime*FadeSpeed;
			Color Bg01Color = Bg_01.color;
			Color Bg02Color = Bg_02.color;
			
			Bg01Color.a-=OpacityNow;
			Bg02Color.a+=OpacityNow;
			
			Bg_01.color = Bg01Color;
			Bg_02.color = Bg02Color;
			
			if (Bg01Color.a<=0)
				break;
			
			yield return 0;
		}
		// Changing is still true here only when a fade ran, so the scene is rebuilt with the new
		// index and Bg_01 is reset to opaque.
		if (Changing)
			SetIndex();
		
		Changing = false;
	}
	
	/// <summary>
	/// After a left swipe, if not in the last position,
	/// update the CurrentIndex number and call the necessary functions
	/// in order to update the background and the current actions
	/// </summary>
	IEnumerator DoNext()
	{		
		Changing = true;
		CurrentIndex++;
		// Clamps at the last sprite; Actions is indexed by the same CurrentIndex, so it should be
		// at least as long as BgSprites.
		if (CurrentIndex>=BgSprites.Length)
		{
			CurrentIndex = BgSprites.Length-1;
			Changing = false;
		}
		
		if (Changing)
		{
			DeActivateActions();
			Bg_02.sprite = BgSprites[CurrentIndex];
		}
		
		while (Changing)
		{
			float OpacityNow = Time.deltaTime*FadeSpeed;
			Color Bg01Color = Bg_01.color;
			Color Bg02Color = Bg_02.color;

			Bg01Color.a-=OpacityNow;
			Bg02Color.a+=OpacityNow;
			
			Bg_01.color = Bg01Color;
			Bg_02.color = Bg02Color;
			
			if (Bg01Color.a<=0)
				break;
			
			yield return 0;
		}
		if (Changing)
			SetIndex();
		
		Changing = false;
	}
	
	/// <summary>
	/// DeActivates all the actions in the current level
	/// </summary>
	void DeActivateActions()
	{
		for (int a=0;a<Actions.Length;a++)
		{
			Actions[a].SetActive(false);
		}
	}
	
	/// <summary>
	/// Activates all the actions in the currenet level where
	/// the number of currentactions equals to the current index.
	/// </summary>
	void ActivateActions()
	{
		for (int a=0;a<Actions.Length;a++)
		{
			// Exactly one action object stays active, the one whose position matches CurrentIndex;
			// every other object is hidden.
			if (a==CurrentIndex)
				Actions[a].SetActive(true);
			else
				Actions[a].SetActive(false);
		}
	}
}
