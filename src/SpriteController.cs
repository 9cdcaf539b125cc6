/*
 * Builds a cropped copy of a source sprite with a chosen pivot and gives it to the SpriteRenderer,
 * along with the colour and sort order. It then sets the transform scale from a ratio, flip signs
 * and a shared factor. Every public setter stores its value and then calls UpdateSprite or
 * ScaleMe, so each change shows at once. Each frame, AlignMe can pin the position to a fraction of
 * the screen extents held by the tagged InputController.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteController : MonoBehaviour {

	public string SortingLayer;
	public int LayerIndex;
	public Sprite OrgSprite;
	public Sprite MySprite;
	public Vector2 SpritePivot = new Vector2(0.5f,0.5f);
	public Color SpriteColor;
	public Vector2 ScaleRatio = new Vector2(1,1);
	public float ScaleFactor = 1;
	public Vector2 UVXOffset = new Vector2(0,0);
	public Vector2 UVYOffset = new Vector2(0,0);
	/// <summary>
	/// Kept at 1 or -1 by FlipH and FlipV and used as a sign in ScaleMe.
	/// </summary>
	public int FacingRight = 1;
	public int FacingUp = 1;
	public bool AlignX;
	public float AlignXValue;
	public bool AlignY;
		public float AlignYValue;
	private SpriteRenderer SpriteComp;
	private InputController InputComp;
	public float ZRotation;
	
	void OnEnable(){
		SpriteComp.hideFlags = HideFlags.HideInInspector;
		                           }
	

	void Awake (){
		SpriteComp = GetComponent<SpriteRenderer>();
		InputComp = GameObject.FindWithTag("InputController").GetComponent<InputController>();
		// In edit mode the first alignment waits for Update, which also runs in the editor because
		// of ExecuteInEditMode.
		if(Application.isPlaying){
			AlignMe();
		}
	}
	
	void Start () {
		if( Application.isPlaying ){
			UpdateSprite();
		} 
	}
	
	void Update () {
		AlignMe();
	}
	
	// Scales the sprite in Width and Height by the ScaleRatio times input by sender.
	public void ScaleMe(float ScaleAmount){
		// Negative amounts become 0, which shrinks the sprite to nothing rather than mirroring it;
		// mirroring comes only from the facing signs.
		if( ScaleAmount < 0 ){
			ScaleAmount = 0;
		}
		// Example: ScaleRatio (2,1), FacingRight -1, FacingUp 1 and ScaleAmount 0.5 give a local
		// scale of (-1, 0.5, 0.5). Z is multiplied by the amount too.
		transform.localScale = new Vector3( ScaleRatio.x * FacingRight, ScaleRatio.y * FacingUp, 1 ) * ScaleAmount; 
	}
	
	public void ChangeColor(Color colr){
		SpriteColor = colr;
		UpdateSprite();
	}
	
	public void SetScale(float ScaleNow){
		ScaleFactor  = ScaleNow;
		ScaleMe(ScaleFactor);	
	}

	public void AddScale(float ScaleNow){
		ScaleFactor  += ScaleNow;
		ScaleMe(ScaleFactor);	
	}

	public void LessScale(float ScaleNow){
		ScaleFactor  -= ScaleNow;
		ScaleMe(ScaleFactor);	
	}

	// Adjusts the scale X and Y adepndently. Also note that this scaling is different from the orighinal scaling
	// based on the SCaleRatio. So ScaleMe adjusts the sprite scaling by a common multiply number, whereas
	// This function adjusts its scale by ratio x and y absolutely.
	public void SetScaleRatio(Vector2 ScaleRat){
		ScaleRatio  = ScaleRat;
		ScaleMe(ScaleFactor);	
	}

	public float GetScale(){
		return ScaleFactor;	
	}


	public void ChangeSprite(Sprite mySprite){
		OrgSprite = mySprite;
		UpdateSprite();
	}
	
	public void UpdateSprite(){
		if( OrgSprite ){
			Texture2D tTexture = OrgSprite.texture;
			// Copies the source rectangle so that cropping never changes OrgSprite itself.
			Rect tRect = new Rect(OrgSprite.rect);
			float tRectWidth = tRect.width;
			float tRectHeight = tRect.height;

			// The offsets are fractions of the source size, with x for left or top and y for right
			// or bottom. Example: width 100 and UVXOffset (0.1, 0.2) move x by 10 and leave a
			// width of 70.
			float ClipLeft = tRectWidth * UVXOffset.x;
			float ClipRight = tRectWidth * UVXOffset.y;
			float ClipTop = tRectHeight * UVYOffset.x;
			float ClipBottom =  tRectHeight * UVYOffset.y;

			tRect.x += ClipLeft;
			tRect.width -= ClipRight + ClipLeft;
			// The rect's origin is its bottom-left corner, so the bottom clip moves it up.
			tRect.y += ClipBottom;
			tRect.height -= ClipBottom + ClipTop;
			
			// Builds a new Sprite on every call, at the source's pixels per unit. SpritePivot is
			// handed to Sprite.Create as given, and the pivot setters keep it within -1 to 1.
			MySprite = Sprite.Create(tTexture, tRect, SpritePivot, OrgSprite.pixelsPerUnit);
			SpriteComp.sprite = MySprite;
			SpriteComp.color = SpriteColor;
			SpriteComp.sortingOrder = LayerIndex;
			ScaleMe(ScaleFactor);
		}
	}
		
	/// <summary>
	/// Clamps to the range -1 to 1 before rebuilding; ChangePivotY and ChangePivot do the same.
	/// </summary>
	public void ChangePivotX(float PX){
		if( PX < -1 ){
			PX = -1;
		}
		if( PX > 1 ){
			PX = 1;
		}
		SpritePivot.x = PX;
		UpdateSprite();				
	}
	
	public void ChangePivotY(float PY){
		if( PY < -1 ){
			PY = -1;
		}
		if( PY > 1 ){
			PY = 1;
		}
		SpritePivot.y = PY;
		UpdateSprite();				
	}
	
	public void ChangePivot(float PX, float PY){
		if( PX < -1 ){
			PX = -1;
		}
		if( PX > 1 ){
			PX = 1;
		}

		if( PY < -1 ){
			PY = -1;
		}
		if( PY > 1 ){
			PY = 1;
		}

		SpritePivot.x = PX;
		SpritePivot.y = PY;
		UpdateSprite();						
	}
	
	public void ClipSprite(float left, float right, float top, float bottom ){
		UVXOffset.x = left;
		UVXOffset.y = right;
		UVYOffset.x = top;
		UVYOffset.y = bottom;
		UpdateSprite();
	}
	
	public void Rotate(float Angle){
		transform.eulerAngles = transform.eulerAngles + new Vector3(0, 0,Angle);
		// Records the resulting angle so that RotateNow can reapply it later.
		ZRotation = transform.eulerAngles.z;
		
	}
	
	public void AlignXY(float pX, float pY ){
		AlignXValue = pX;
		AlignYValue = pY;
		AlignMe();
	}
	
	public void AlignMe( ){
		Vector3 NewPos = transform.position;
		float LocalUITopExtent = 0;
		float LocalUIRightExtent = 0;

		// Objects on the "UIElements" layer use the UI extents; all other objects use the game
		// extents.
		if( LayerMask.LayerToName(gameObject.layer) == "UIElements"  ){
			LocalUITopExtent = InputComp.UITopExtent;
			LocalUIRightExtent = InputComp.UIRightExtent;
		}else{
			LocalUITopExtent = InputComp.GameTopExtent;
			LocalUIRightExtent = InputComp.GameRightExtent;
		}

		if( AlignX == true ){
			// Example: a right extent of 8 and AlignXValue -1 put the object at x = -8. Axes that
			// are not enabled, and z, stay unchanged.
			NewPos.x = LocalUIRightExtent  * AlignXValue;
			transform.position = NewPos;			
		}
		
		if( AlignY == true  ){
			NewPos.y = LocalUITopExtent * AlignYValue;
			transform.position = NewPos;			
		}
	}
	
	/// <summary>
	/// Only flips the sign. The mirror shows at the next ScaleMe, for example through SetScale or
	/// UpdateSprite; FlipV works the same way.
	/// </summary>
	public void FlipH(){
		if( FacingRight == 1 ){
			FacingRight = -1;	
		}else{
			FacingRight = 1;			
		}
	}
	
	public void FlipV(){
		if( FacingUp == 1 ){
			FacingUp = -1;	
		}else{
			FacingUp = 1;			
		}
	}
	
	/// <summary>
	/// Sets z to the stored ZRotation and keeps the current x and y angles.
	/// </summary>
	void RotateNow(){
		transform.eulerAngles = new Vector3( transform.eulerAngles.x,transform.eulerAngles.y,ZRotation);
	}
	
}
