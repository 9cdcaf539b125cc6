/*
 * Sits on each hidden object and forwards taps on ThisRenderer, or on its own object when none is
 * set, to HO_Controller.CheckIndex with its Index. The controller decides whether it matches.
 * DeHiliteMe clears the highlight flag and restores the scale saved in Start.
 */
using UnityEngine;

public class HO_Hit : MonoBehaviour {
	
	public int Index;

	public HO_Controller _Controller;
	public GameObject ThisRenderer;
	
	public bool HiliteNow;
	private Vector3 ScaleNow;

    private GameManager gameManager;
	
	// Use this for initialization
	void Start () {
		ScaleNow = transform.localScale;
		// With no ThisRenderer set, taps are tested against this object itself.
		if(!ThisRenderer){
			ThisRenderer = gameObject;		
		}
	}
	
	private InputController _InputControl;
	public InputController InputControl{
		get{
			if(_InputControl==null){
				_InputControl=GameObject.FindWithTag("InputController").GetComponent<InputController>();
			}
			return _InputControl;
		}
	}
	
	void Update () 
	{
        if (GameManager.Instance && GameManager.Instance.GameIsPaused) 
        {
            return;
        }
		
		// Skipped during a pause, so taps made while paused are never forwarded.
		if(InputControl.OnTapped(ThisRenderer))
		{
			_Controller.CheckIndex(Index);
		}
		
	}
	
	void HiliteMe()
	{
		HiliteNow=true;
	}
	
	void DeHiliteMe()
	{
		HiliteNow=false;
		transform.localScale = ScaleNow;
	}
}
