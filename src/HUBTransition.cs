using UnityEngine;

/// <summary>
/// Creates a zoom in/zoom out effect (Part of the SWIPE feature)
/// </summary>
public class HUBTransition : MonoBehaviour 
{
	public SpriteRenderer SkySprite01;	// Used for showing the current level in the zoom out effect
	public SpriteRenderer ForeGroundSprite01;
	
	public SpriteRenderer SkySprite02;	// Used for showing the next level in the zoom out effect
	public SpriteRenderer ForeGroundSprite02;
	
	public Sprite[] Skys;				// All the level sprites
	public Sprite[] ForeGrounds;		// All the level foreground sprites
	
	public float TransitionSpeed;		// How fast will be the zoom out transition
	
	int CurrentIndex;
	int NextIndex = 1;
	int SkyOrder;
	int BgOrder = 2;
	
	float Alpha;
	float LastDelta;
	
	Color SpriteColor01;				// Opacity of SkySprite01
	Color SpriteColor02;				// Opacity of SkySprite02
	
	InputController InputControl;
	
	/// <summary>
	/// Gets the input controller on start
	/// </summary>
	void Start () 
	{
		InputControl = GameObject.FindWithTag("InputController").GetComponent<InputController>();
	}
	
	/// <summary>
	/// Calls every frame
	/// </summary>
	void Update () 
	{
		SpriteColor01 = SkySprite01.color;
		SpriteColor02 = SkySprite02.color;
		// Horizontal swipe
		if (InputControl.InputDragging)
		{
			LastDelta = InputControl.InputDelta.normalized.x;
			// This condition is true whenever Skys has more than one entry, so the fade is not
			// blocked at either end.
			if (CurrentIndex>0 || CurrentIndex<Skys.Length-1)
			{
				// A drag either way raises Alpha toward the next sky; the value is clamped to 0..1.
				Alpha+= Time.deltaTime*TransitionSpeed*Mathf.Abs(LastDelta);
				
				if (Alpha < 0)
					Alpha = 0;
				if (Alpha > 1)
					Alpha = 1;
				
				SpriteColor01.a = 1-Alpha;
				SpriteColor02.a = Alpha;
				
				SkySprite01.color = SpriteColor01;
				SkySprite02.color = SpriteColor02;
			}
			
			// If the zoom out completed
			if (Alpha == 1)
			{
				if (LastDelta>0)	// If caller is swipe right
				{
					CurrentIndex++;	// Update Current level index
					if (CurrentIndex > Skys.Length-1)
						CurrentIndex = Skys.Length-1;
					
					NextIndex = CurrentIndex + 1;	// Update next level index
					if (NextIndex > Skys.Length-1)
						NextIndex = Skys.Length-1;
					
					// Update the level sprites
					SkySprite01.sprite = Skys[CurrentIndex];
					SkySprite02.sprite = Skys[NextIndex];
				}
				
				if (LastDelta<0)	// If caller is swipe left
				{
					CurrentIndex--;	// Update Current level index
					if (CurrentIndex < 0)
						CurrentIndex = 0;
					
					NextIndex = CurrentIndex - 1;	// Update next level index
					if (NextIndex < 0)
						NextIndex = 0;
					
					// Update the level sprites
					SkySprite01.sprite = Skys[CurrentIndex];
					SkySprite02.sprite = Skys[NextIndex];
				}
				// Alpha is still 1 here, so SkySprite01 is set to opaque with the new current sky
				// before Alpha is reset for the next drag.
				SpriteColor01.a = Alpha;
				SkySprite01.color = SpriteColor01;
				Alpha = 0;
			}
		}
		else	// If not currently swiping
		{
			// Letting go resets Alpha but leaves the sprite colours as they were, so a partial
			// fade stays on screen.
			Alpha = 0;
		}
	}
	
	/// <summary>
	/// Updates the transition between levels
	/// </summary>
	void SetSprites()
	{
		// Above the halfway point the transition counts as completed, so the sky commits to the
		// new level.
		if (Alpha > 0.5)
			Alpha = 1;
		if (LastDelta>0)	// If caller is swipe right
		{
			CurrentIndex++;	// Update Current level index
			if (CurrentIndex > Skys.Length-1)
				CurrentIndex = Skys.Length-1;
			
			NextIndex = CurrentIndex + 1;	// Update next level index
			if (NextIndex > Skys.Length-1)
				NextIndex = Skys.Length-1;
			
			// Update the level sprites
			SkySprite01.sprite = Skys[CurrentIndex];
			SkySprite02.sprite = Skys[NextIndex];
		}
		if (LastDelta<0)	// If caller is swipe left
		{
			CurrentIndex--;	// Update Current level index
			if (CurrentIndex < 0)
				CurrentIndex = 0;
			
			NextIndex = CurrentIndex - 1;	// Update next level index
			if (NextIndex < 0)
				NextIndex = 0;
			
			// Update the level sprites
			SkySprite01.sprite = Skys[CurrentIndex];
			SkySprite02.sprite = Skys[NextIndex];
		}
		SpriteColor01.a = Alpha;
		SkySprite01.color = SpriteColor01;
		Alpha = 0;
	}
}
