using UnityEngine;

/// <summary>
/// Displays a indicator, generally off position 
/// Then blinks for a certain time and the turns off position
/// again for another time period.
/// </summary>
public class Indicator : MonoBehaviour 
{
	public GameObject IndicatorObject;	// The indicator gameobject

	public float WaitDuration;	// How much to wait before blinking
	public float StayDuration;	// How much to blink

	float CurrentTime;
	float Duration;

	bool Active;

	InputController _InputController;

	/// <summary>
	/// Gets the inputcontroller, deactivates the indicator
	/// saves the current time and activates the loop.
	/// </summary>
	void Start () 
	{
		_InputController = GameObject.FindWithTag("InputController").GetComponent<InputController>();
		IndicatorObject.SetActive(false);
		CurrentTime = Time.time;
		Duration = WaitDuration;
		Active = true;
	}
	
	/// <summary>
	/// Checks if the specified time has been passed, if
	/// so, shows or hides the indicator.
	/// </summary>
	void Update () 
	{
		if (!Active)
			return;
		
		// If the duration has been passed
		if (Time.time - CurrentTime > Duration)
		{
			// The indicator toggles each time the current period ends: it stays visible for
			// StayDuration, then hidden for WaitDuration.
			IndicatorObject.SetActive(!IndicatorObject.activeSelf); // Activate/Deactivate the indicator
			if (IndicatorObject.activeSelf)
				Duration = StayDuration;	// Stay time
			else
				Duration = WaitDuration;	// Wait time
			CurrentTime = Time.time;
		}
	}
	
	/// <summary>
	/// Activates this instance.
	/// </summary>
	void Activate()
	{
		Active = true;
		// Restarts the timer from now, so the current period runs its full length again after
		// reactivation.
		CurrentTime = Time.time;
	}
	
	/// <summary>
	/// Deactivates this instance.
	/// </summary>
	void DeActivate()
	{
		IndicatorObject.SetActive(false);
		Active=false;
		Duration = WaitDuration;
	}
}
