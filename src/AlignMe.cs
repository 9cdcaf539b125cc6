/*
 * Places any object at a fraction of the screen extents that the tagged InputController reports,
 * using UI or game extents according to the object's layer, and does this every frame both in play
 * and in the editor. The InputController is looked up once in OnEnable, before Update runs.
 * Flipping mirrors the object at once by setting one axis of the current local scale to its
 * absolute value times the new sign, so the size is kept.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AlignMe : MonoBehaviour {

	public bool AlignX;
	public float AlignXValue;
	public bool AlignY;
	public float AlignYValue;
	private InputController InputComp;
	private int FacingRight = 1;
	private int FacingUp = 1;
	
	void OnEnable(){
		if( InputComp == null ){
			InputComp = GameObject.FindWithTag("InputController").GetComponent<InputController>();
		}
	}
	

	void Awake (){
	}
	
	void Start () {
	}
	
	void Update () {
		AlignNow();
	}

	public void AlignXY(float pX, float pY ){
		AlignXValue = pX;
		AlignYValue = pY;
		AlignNow();
	}
	
	//OTHER Functions
	public void AlignNow( ){
		Vector3 NewPos = transform.position;
		float LocalUITopExtent = 0;
		float LocalUIRightExtent = 0;
		
		if( LayerMask.LayerToName(gameObject.layer) == "UIElements"  ){
			LocalUITopExtent = InputComp.UITopExtent;
			LocalUIRightExtent = InputComp.UIRightExtent;
		}else{
			LocalUITopExtent = InputComp.GameTopExtent;
			LocalUIRightExtent = InputComp.GameRightExtent;
		}
		
		if( AlignX == true ){
			NewPos.x = LocalUIRightExtent  * AlignXValue ;
			transform.position = NewPos;			
		}
		
		if( AlignY == true  ){
			NewPos.y = LocalUITopExtent * AlignYValue;
			transform.position = NewPos;			
		}
	}
	

	public void FlipH(){
		if( FacingRight == 1 ){
			FacingRight = -1;	
		}else{
			FacingRight = 1;			
		}
		Vector3 NewScale = transform.localScale ;
		// Taking the absolute value first means a scale of -3 with FacingRight 1 becomes 3,
		// whatever sign was set elsewhere.
		NewScale.x = Mathf.Abs(NewScale.x) * FacingRight;
    	transform.localScale = NewScale;
	}
	
	public void FlipV(){
		if( FacingUp == 1 ){
			FacingUp = -1;	
		}else{
			FacingUp = 1;			
		}
		Vector3 NewScale = transform.localScale ;
		NewScale.y = Mathf.Abs(NewScale.y) * FacingUp;
    	transform.localScale = NewScale;
	}
}
