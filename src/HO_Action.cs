/*
 * Runs hidden objects in a fixed order: only HiddenObjects[CurrentObject] is checked for taps. A
 * tap hides that object, may spawn a particle, and plays the Action at the same index. Actions,
 * ActionTime, HUDPointers and HUDSprites share that index, so each needs at least as many entries
 * as HiddenObjects. IsActive pauses Update while an action or the victory delay runs.
 */
using UnityEngine;
using System.Collections;

public class HO_Action : MonoBehaviour {

	public GameObject[] HiddenObjects;
	public GameObject[] Actions;
	public float[] ActionTime;
	
	public GameObject[] HUDPointers;
	public GameObject[] HUDSprites;
	public GameObject ParticleObj;
	public GameObject[] ToHideObjects;
	public SpriteRenderer HUDObject;
	public GameObject VictoryScreen;
	
	private int CurrentObject;
	private bool IsActive;
	private InputController _InputControl;
	/// <summary>
	/// Looks up the InputController by tag on first use and keeps it for later calls.
	/// </summary>
	public InputController InputControl{
		get{
			if(_InputControl==null){
				_InputControl=GameObject.FindWithTag("InputController").GetComponent<InputController>();
			}
			return _InputControl;
		}
	}
	
	void Start () {
		HideActions();
		HUDInit();
		// Start reads index 0, so HiddenObjects must not be empty.
		HUDObject.sprite = 
			HiddenObjects[CurrentObject].GetComponent<SpriteRenderer>().sprite;
	}
	
	void Update () {
		if(IsActive){
			return;
		}
		
		// VictoryScreenOn sets IsActive before its first yield, so this coroutine starts only
		// once.
		if(CurrentObject>=HiddenObjects.Length){
			StartCoroutine(VictoryScreenOn());
			return;
		}
		
		if(InputControl.OnTapped(HiddenObjects[CurrentObject])){
			if(ParticleObj){
				Instantiate(ParticleObj,
					HiddenObjects[CurrentObject].transform.position, 
					Quaternion.identity);
			}
			HiddenObjects[CurrentObject].SetActive(false);
			StartCoroutine(DoAction());
		}
	}
	
	void HideActions(){
		for(int A=0;A<Actions.Length;A++){
			Actions[A].SetActive(false);
		}
	}
	
	void HUDInit(){
		for(int A=0;A<HUDPointers.Length;A++){
			HUDPointers[A].SetActive(false);
			// HUDSprites is walked with the count of HUDPointers, so it needs at least that many
			// entries.
			HUDSprites[A].SetActive(true);
		}
	}
	
	IEnumerator DoAction(){
		IsActive=true;
		HUDPointers[CurrentObject].SetActive(true);
		HUDSprites[CurrentObject].SetActive(false);
		Actions[CurrentObject].SetActive(true);
		// PreHide and PostHide are sent to the action object before and after its ActionTime wait.
		Actions[CurrentObject].SendMessage("PreHide");
		float AnimTime=ActionTime[CurrentObject];
		yield return new WaitForSeconds(AnimTime);
		Actions[CurrentObject].SendMessage("PostHide");
		CurrentObject++;
		// CurrentObject may now equal the length; the next Update then starts the victory screen.
		if(CurrentObject<HiddenObjects.Length){
			HUDObject.sprite = 
				HiddenObjects[CurrentObject].GetComponent<SpriteRenderer>().sprite;
		}
		IsActive=false;
	}
	
	IEnumerator VictoryScreenOn(){
		IsActive=true;
		yield return new WaitForSeconds(2f);
		GameManager.Instance.LoadLevel(0);

	}
	
	
}
