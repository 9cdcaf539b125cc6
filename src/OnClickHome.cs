using UnityEngine;

/// <summary>
/// Loads the scene at HomeIndex, either when this object is tapped or when GoHome is called.
/// </summary>
public class OnClickHome : MonoBehaviour
{

	public int HomeIndex;

	InputController _InputControl;

	public InputController InputControl
	{
		get
		{
			if (_InputControl == null)
			{
				_InputControl = GameObject.FindWithTag("InputController").GetComponent<InputController>();
			}
			return _InputControl;
		}
	}

	
	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		// check to see if it was this GameObject that was tapped
		if (InputControl.OnTapped(gameObject) )
		{
			GameManager.Instance.LoadLevel(HomeIndex);
		}		
	}

	public void GoHome()
	{
		GameManager.Instance.LoadLevel(HomeIndex);
	}
}
