/*
 * Turns an object with four fixed children (text, shadow text, sprite, overlay) into a touchable
 * button that reads input from an InputController found by tag. In the editor it repaints the
 * text, overlay and normal sprite on enable and on every frame, so inspector edits show at once.
 * In play mode, Update polls the controller for a touch and a tap on the sprite child, or on the
 * text child when there is no sprite. These switch the sprite, the colors and the animator
 * triggers. A tap plays the release clip and starts a coroutine that waits out animations, then
 * runs Action: a SendMessage callback, level loads, hiding or destroying. InitComponents must fill
 * the cached child references before any other method uses them, and AlignMe places the button as
 * a fraction of the controller's extents.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


    /// <summary>
    /// Down is set on every frame the input reports a touch, and Released on the frame a tap
    /// completes.
    /// </summary>
    public enum SPButtonStates
    {
        Normal,
        Down,
        Released
    }

[ExecuteInEditMode]
public class SpriteButton : MonoBehaviour {
	/// <summary>
	/// When true, the button follows InputComp.WorldPosition while Down, keeping its own z.
	/// </summary>
	public bool IsDraggable = false;
	public bool IsDropped = false;
	public Vector2 DragTarget = new Vector2(0,0);
	public Vector2 DragTargetMargin = new Vector2(0,0);
	
	public bool IsEditable = false;
	
	public Sprite CursorSprite;
	public Color CursorColor = Color.white;
	public Vector2 CursorDimension = new Vector2(2,5);
	
	
	public int NIndex = 0;
	public int TIndex = 0;
	public int RIndex = 0;
	
	public int InputType = 0;
	
	
	
	
	/// <summary>
	/// When empty, InitButton deactivates both text children at start.
	/// </summary>
	public string ButtonText = "";
	public Font ButtonFont;
	public Color ButtonColorNormal = Color.white;
	public Color ButtonColorOnTouch = Color.white;
	
	
	/// <summary>
	/// 0 Normal, 1 Bold, 2 Italic, 3 BoldAndItalic for text and shadow; other values leave the
	/// style as it is.
	/// </summary>
	public int ButtonFontStyle = 0;
	public Vector2 ButtonScale = new Vector2(1,1);
	/// <summary>
	/// Text color when untouched; ButtonColor02 replaces it while touched, and a tap restores this
	/// one.
	/// </summary>
	public Color ButtonColor01 = Color.white;
	public Color ButtonColor02 = Color.white;
	public float ButtonLineSpace = 1;
	public Vector2 ButtonTextOffset = Vector2.zero;
	/// <summary>
	/// With a font set, fontSize is fixed at 100 and characterSize is this value over 20, so 1.0
	/// gives 0.05.
	/// </summary>
	public float ButtonFontSize = 1.0f;
	public bool ButtonTextOutLine = false;
	public float ButtonTextOutLineWidth = 1;
	public Color ButtonTextOutLineColor = Color.black;
	public bool ButtonTextShadow = false;
	public Color ButtonTextShadowColor = Color.black;
	/// <summary>
	/// Divided by 10 and added to the text's local position, so (-1,-1) shifts the shadow by -0.1
	/// on x and y.
	/// </summary>
	public Vector2 ButtonTextShadowOffset = new Vector3(-1,-1);
	public Sprite OverlaySprite01;
	public Sprite OverlaySprite02;
	public Vector2 OverlayScale = new Vector2(1,1);
	/// <summary>
	/// Divided by 10 into the overlay's local x and y; OverlayScale sets its local x and y scale
	/// directly.
	/// </summary>
	public Vector2 OverlayOffset = new Vector2(0,0);
	public int NormalStyle = 0;
	public int OnTouchStyle = 0;
	
	
	/// <summary>
	/// 0 center, 1 left, 2 right, applied to both text and shadow.
	/// </summary>
	public int ButtonTextAnchor = 0;
	
	Sprite CurSprite;
	Color CurColor;
	
	
	public Sprite NormalSprite;
	public Sprite TouchSprite;
	
	
	/// <summary>
	/// Animator trigger names; empty normal and touch triggers are not sent.
	/// </summary>
	public string NormalTrigger;
	public string OnTouchTrigger;
	public string OnReleaseTrigger;
	public float ReleaseDelay = 0.0f;
	public bool InvisibleAtStart = false;
	public bool InvisibleAfterTouch = false;
	public bool DestroyAfterTouch = false;
	
	public string LoadLevelName = "";
	/// <summary>
	/// A negative value means no load by number; when a name is also set, Action requests both
	/// loads, number first.
	/// </summary>
	public int LoadLevelNo = -1;
	public string CallBackObjString = "";
	public GameObject CallBackObj;
	public string CallBackFunction = "";
	public string CallBackString ="";
	/// <summary>
	/// 0 string, 1 int, 2 float, 3 bool: how Action converts CallBackString before sending it.
	/// </summary>
	public int CallBackType = 0;
	
	/// <summary>
	/// Sign, 1 or -1, that FlipH gives the sprite child's x scale; FacingUp does the same for y in
	/// FlipV.
	/// </summary>
	public int FacingRight = 1;
	public int FacingUp = 1;
	
	public AudioClip NormalClip;
	public bool NormalLooped = false;
	public AudioClip TouchedClip;
	public bool TouchedLooped = false;
	public AudioClip ReleasedClip;
	public bool ReleasedLooped = false;
	
	public SPButtonStates ButtonState = SPButtonStates.Normal;
	/// <summary>
	/// Set only when CheckForAudio adds an AudioSource, not when one already exists.
	/// </summary>
	public bool IsAudio = false;
	
	public bool HasAnimatedSprite = false;
	
	/// <summary>
	/// When set, AlignMe puts x at AlignXValue times the right extent, e.g. 0.5 with extent 8 gives
	/// x = 4.
	/// </summary>
	public bool AlignX = false;
	public float AlignXValue = 0.0f;
	public bool AlignY = false;
	public float AlignYValue = 0.0f;
	
	
	////////////////////////////
	SpriteRenderer SpriteComp;
	SpriteRenderer OverlaySpriteRenderer;
	InputController InputComp;
	Animator AnimatorComp;
	TextMesh TextComp;
	TextMesh ShadowTextComp;
	
	
	bool Active;
	bool IamTapped;
	bool TouchActivated;
	bool NormalActivated;
	bool ReleaseActivated;
	
	
	/// <summary>
	/// Filled by InitComponents from child indexes 0 text, 1 shadow, 2 sprite, 3 overlay.
	/// </summary>
	GameObject SpriteObject;
	GameObject TextObject;
	GameObject TextShadowObject;
	GameObject OverlayObject;
	
	/// <summary>
	/// 0 shows OverlaySprite01; any other value shows OverlaySprite02.
	/// </summary>
	int OverlayIndex=0;
	
	/// <summary>
	/// In edit mode it shows the renderers and re-caches components; in every mode it refreshes the
	/// overlay and text.
	/// </summary>
	void OnEnable()
	{
		
		if(Application.isEditor && !Application.isPlaying)
		{
			ShowMe ();
			InitComponents();			
		}
		UpdateOverlay();
		
		UpdateFontData();
	}
	
	/// <summary>
	/// Caches components before OnEnable and Start use them; the AudioSource is only added in play
	/// mode.
	/// </summary>
	void Awake()
	{
		InitComponents();
		if(Application.isPlaying)
		{
			CheckForAudio();
		}
	}

	// Use this for initialization
	void Start () {
		// Start-only settings such as hiding and deactivating children are never applied while
		// editing.
		if(Application.isPlaying)
		{
			InitButton();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Application.isPlaying)
		{
			// Reads the state left by the previous frame's UpdateButton, so dragging begins one
			// frame after a touch is seen.
			if(IsDraggable && ButtonState== SPButtonStates.Down)
			{
				Vector3 Mypos=InputComp.WorldPosition;
				Mypos.z=transform.position.z;
				transform.position=Mypos;
			}
			UpdateButton ();
		}
		
		if(Application.isEditor && !Application.isPlaying)
		{
			// Resetting every frame shows an inspector change to NormalSprite at once.
			SpriteComp.sprite=NormalSprite;
			
			UpdateFontData();
		}
		
		// Runs in both modes, so alignment is visible while editing.
		AlignMe();
	}
	
	/// <summary>
	/// Copies the inspector's text, font, anchor, style and shadow settings onto both TextMesh
	/// components, then places and scales the overlay.
	/// </summary>
	void UpdateFontData()
	{
		TextComp.text=ButtonText;
		TextComp.color=ButtonColor01;
		if(ButtonFont)
		{
			TextComp.font=ButtonFont;
			TextComp.lineSpacing=ButtonLineSpace;
			TextComp.font.material=ButtonFont.material;
			TextObject.GetComponent<Renderer>().material=ButtonFont.material;
			TextComp.fontSize=100;
			TextComp.characterSize=ButtonFontSize/20;
		}
		
		// Only x and y are replaced; the text child keeps its z.
		Vector3 Offset=TextObject.transform.localPosition;
		Offset.x=ButtonTextOffset.x;
		Offset.y=ButtonTextOffset.y;
		TextObject.transform.localPosition=Offset;
			
		
		if(ButtonTextAnchor==0)
		{
			TextComp.alignment=TextAlignment.Center;
			ShadowTextComp.alignment=TextAlignment.Center;
		}
		
		if(ButtonTextAnchor==1)
		{
			TextComp.alignment=TextAlignment.Left;
			ShadowTextComp.alignment=TextAlignment.Left;
		}
		
		if(ButtonTextAnchor==2)
		{
			TextComp.alignment=TextAlignment.Right;
			ShadowTextComp.alignment=TextAlignment.Right;
		}
		
		if(ButtonFontStyle==0)
		{
			TextComp.fontStyle=FontStyle.Normal;
			ShadowTextComp.fontStyle=FontStyle.Normal;
		}
		
		if(ButtonFontStyle==1)
		{
			TextComp.fontStyle=FontStyle.Bold;
			ShadowTextComp.fontStyle=FontStyle.Bold;
		}
		
		if(ButtonFontStyle==2)
		{
			TextComp.fontStyle=FontStyle.Italic;
			ShadowTextComp.fontStyle=FontStyle.Italic;
		}
		
		if(ButtonFontStyle==3)
		{
			TextComp.fontStyle=FontStyle.BoldAndItalic;
			ShadowTextComp.fontStyle=FontStyle.BoldAndItalic;
		}
		
		
		if(ButtonTextShadow)
		{
			if(!TextShadowObject.GetComponent<Renderer>().enabled){TextShadowObject.GetComponent<Renderer>().enabled=true;}
			ShadowTextComp.text=ButtonText;
			ShadowTextComp.color=ButtonTextShadowColor;
			if(ButtonFont)
			{
				ShadowTextComp.font=ButtonFont;
				ShadowTextComp.lineSpacing=ButtonLineSpace;
				ShadowTextComp.font.material=ButtonFont.material;
				TextShadowObject.GetComponent<Renderer>().material=ButtonFont.material;
				ShadowTextComp.fontSize=100;
				ShadowTextComp.characterSize=ButtonFontSize/20;
			}
			
			// The shadow is placed relative to the text's position but keeps its own z, so its
			// depth order against the text stays fixed.
			Vector3 ShOffset=TextObject.transform.localPosition;
			ShOffset.x+=ButtonTextShadowOffset.x/10;
			ShOffset.y+=ButtonTextShadowOffset.y/10;
			ShOffset.z=TextShadowObject.transform.localPosition.z;
			TextShadowObject.transform.localPosition=ShOffset;
		}else
		{
			if(TextShadowObject.GetComponent<Renderer>().enabled){TextShadowObject.GetComponent<Renderer>().enabled=false;}
		}
		
		
		
		Vector3 Ovrsize=OverlayObject.transform.localScale;
		Ovrsize.x=OverlayScale.x;
		Ovrsize.y=OverlayScale.y;
		OverlayObject.transform.localScale=Ovrsize;
		
		Vector3 OvrPos=OverlayObject.transform.localPosition;
		OvrPos.x=(OverlayOffset.x/10);
		OvrPos.y=(OverlayOffset.y/10);
		OvrPos.z=OverlayObject.transform.localPosition.z;
		OverlayObject.transform.localPosition=OvrPos;
		
		UpdateOverlay();
		SpriteComp.color=ButtonColorNormal;
	}
	
	/// <summary>
	/// Runs once per frame in play mode; when a touch and a tap are reported in the same frame, the
	/// tap branch runs second and its Released state wins.
	/// </summary>
	void UpdateButton()
	{
		GameObject TouchedObject;
		
		// Released lasts until this runs again on the next frame, so other scripts see it for
		// one frame.
		if(ButtonState== SPButtonStates.Released)
		{
			ButtonState= SPButtonStates.Normal;
		}
		
		// With no sprite assigned, the text child becomes the touch target.
		if(SpriteComp.sprite==null)
		{
			TouchedObject=TextObject;
		}else
		{
			TouchedObject=SpriteObject;
		}
		if(InputComp.OnTouching(TouchedObject))
		{
			ButtonState= SPButtonStates.Down;
			if(TouchSprite)
			{
				SpriteComp.sprite=TouchSprite;
			}
			
			if(OnTouchTrigger != "")
			{
				AnimatorComp.SetTrigger(OnTouchTrigger);
			}
			ChangeTextColor(ButtonColor02);
			SpriteComp.color=ButtonColorOnTouch;
		}
		
		if(InputComp.OnTapped(TouchedObject))
		{
			ButtonState= SPButtonStates.Released;
			if(NormalSprite)
			{
				SpriteComp.sprite=NormalSprite;
			}
			
			if(NormalTrigger !="" )
			{
				AnimatorComp.SetTrigger(NormalTrigger);
			}
			ChangeTextColor(ButtonColor01);
			SpriteComp.color=ButtonColorNormal;
			
			if(ReleasedClip!=null)
			{
				GetComponent<AudioSource>().clip=ReleasedClip;
				GetComponent<AudioSource>().loop=ReleasedLooped;
				GetComponent<AudioSource>().Play();
			}
			// Deferring Action lets callbacks and level loads wait until the animations finish.
			StartCoroutine(DoAction());	
		}
	}
	
	/// <summary>
	/// Waits for the length of the current animator state, fires the release trigger, then waits
	/// for the new state's length before running Action; without an Animator it runs Action at once.
	/// </summary>
	IEnumerator DoAction()
	{
		
		float AnimTime = AnimatorComp ? AnimatorComp.GetCurrentAnimatorStateInfo(0).length : 0f;
		yield return new WaitForSeconds(AnimTime);
		SpriteComp.sprite=NormalSprite;
		
		if(AnimatorComp && OnReleaseTrigger.Length>0)
		{
			AnimatorComp.SetTrigger(OnReleaseTrigger);
		}
		AnimTime = AnimatorComp ? AnimatorComp.GetCurrentAnimatorStateInfo(0).length : 0f;
		yield return new WaitForSeconds(AnimTime);
		Action ();
    }
	
	
	void NormalAction()
	{
		NormalActivated=true;
	}
	
	/// <summary>
	/// Runs once at start in play mode: aligns, optionally hides, and deactivates the children that
	/// have no content.
	/// </summary>
	void InitButton()
	{
		AlignMe();
		if(InvisibleAtStart)
		{
			HideMe();
		}
		
		if(OverlaySprite01 == null)
		{
			OverlayObject.SetActive(false);
		}
		
		// Empty text deactivates the shadow too, even when ButtonTextShadow is set.
		if(ButtonText=="")
		{
			TextObject.SetActive(false);
			TextShadowObject.SetActive(false);
		}
		
		if(!ButtonTextShadow)
		{
			TextShadowObject.SetActive(false);
		}
		
		
		SpriteComp.color=ButtonColorNormal;
	}
	
	void ChangeTextColor(Color NewColor)
	{
		TextComp.color=NewColor;
	}
	
	void ChangeShadowColor(Color NewColor)
	{
		ShadowTextComp.color=NewColor;
	}
	
	void HideMe()
	{
		SpriteObject.GetComponent<Renderer>().enabled=false;
		
		TextObject.GetComponent<Renderer>().enabled=false;
		TextShadowObject.GetComponent<Renderer>().enabled=false;
	}
	
	void ShowMe()
	{
		SpriteObject.GetComponent<Renderer>().enabled=true;
		
		TextObject.GetComponent<Renderer>().enabled=true;
		TextShadowObject.GetComponent<Renderer>().enabled=true;
	}

	/// <summary>
	/// The callback is sent before any level load, hide or destroy, so it fires even when the
	/// button is then removed.
	/// </summary>
	void Action()
	{
		
		
		
		if(CallBackObj && CallBackFunction!="")
		{
			
			// A non-empty string is converted according to CallBackType; types outside 0 to 3 send
			// nothing. An empty string sends the message with no argument.
			if(CallBackString!="")
			{
				
				if(CallBackType==0)
				{
					CallBackObj.SendMessage (CallBackFunction,CallBackString);
				}//string
					
				if(CallBackType==1)
				{
					int IVal;
					// int.Parse throws on text such as "3.5", which ends Action before the loads,
					// the hide and the destroy.
					IVal = int.Parse(CallBackString);
					CallBackObj.SendMessage (CallBackFunction,IVal);
				}//int.parse
					
				if(CallBackType==2)
				{
					float FVal;
					FVal = float.Parse(CallBackString);
					CallBackObj.SendMessage (CallBackFunction,FVal);
				}//float.parse
				
				
				if(CallBackType==3)
				{
					bool BVal=false ;
					// The match ignores case, so "True" sends true, while any other text such as
					// "yes" sends false.
					if(CallBackString.ToUpper() =="TRUE")
					{
						BVal=true;
					}
					CallBackObj.SendMessage (CallBackFunction,BVal);
				}//bool
				
			}else{
				CallBackObj.SendMessage (CallBackFunction);
			}
		}
		
		if(LoadLevelNo>=0)
		{
			Application.LoadLevel(LoadLevelNo);
		}
		
		if(LoadLevelName!="")
		{
			Application.LoadLevel(LoadLevelName);
		}
		
		if(InvisibleAfterTouch)
		{
			HideMe();
		}
			
		if(DestroyAfterTouch)
		{
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Adds an AudioSource with linear rolloff only when at least one clip is assigned and none is
	/// present.
	/// </summary>
	void CheckForAudio()
	{
		if(NormalClip || TouchedClip || ReleasedClip)
		{
			if(!GetComponent("AudioSource"))
			{
				gameObject.AddComponent<AudioSource>();
				GetComponent<AudioSource>().rolloffMode=AudioRolloffMode.Linear;
				IsAudio=true;
			}
		}
	}
	
	
	/// <summary>
	/// Needs at least four children in the fixed order, since GetChild throws when an index is out
	/// of range. Each component lookup is skipped when it is already cached, while the child
	/// references are fetched again on every call.
	/// </summary>
	void InitComponents()
	{
		TextObject=transform.GetChild(0).gameObject ;
		TextShadowObject=transform.GetChild(1).gameObject ;
		SpriteObject=transform.GetChild(2).gameObject ;
		OverlayObject=transform.GetChild(3).gameObject ;
		
		if(!SpriteComp)
		{
			SpriteComp=SpriteObject.GetComponent<SpriteRenderer>();
		}
		
		if(!InputComp)
		{
			// Needs an object tagged InputController in the scene; without one, the GetComponent
			// call fails.
			InputComp=GameObject.FindWithTag("InputController").GetComponent<InputController>() ;
		}
		
		
		if(!TextComp)
		{
			TextComp=TextObject.GetComponent<TextMesh>();
		}
		
		
		if(OverlaySpriteRenderer==null)
		{
			OverlaySpriteRenderer=OverlayObject.GetComponent<SpriteRenderer>();
		}
		
		TextComp.richText=true;
		if(!ShadowTextComp)
		{
			ShadowTextComp=TextShadowObject.GetComponent<TextMesh>();
		}
		ShadowTextComp.richText=true;
		
		// The Animator is optional; DoAction checks it before reading state lengths.
		if(!AnimatorComp)
		{
			if(GetComponent<Animator>())
			{
				AnimatorComp=GetComponent<Animator>();
			}
		}
	}
	
	void UpdateOverlay()
	{
		if(OverlayIndex==0)
		{
			OverlaySpriteRenderer.sprite=OverlaySprite01;
		}else
		{
			OverlaySpriteRenderer.sprite=OverlaySprite02;
		}
	}
	
	// SwapOverlay This function swaps two images as an overlay
	public void SwapOverlay()
	{
		if(OverlayIndex==0)
		{
			OverlayIndex= 1;
		}else
		{
			OverlayIndex=0;
		}
		
		UpdateOverlay();
	}
	
	// SetOverlay Set the overlay to a specified sprite
	public void SetOverlay(int Index)
	{
		// No range check; any value other than 0 selects OverlaySprite02.
		OverlayIndex=Index;
		UpdateOverlay();
	}
	
	/// <summary>
	/// Stores fractions of the extents; the button moves only on the axes whose AlignX or AlignY is
	/// set.
	/// </summary>
	public void AlignXY(float pX, float pY)
	{
		AlignXValue=pX;
		AlignYValue=pY;
		AlignMe();
	}
	
	/// <summary>
	/// Objects on the layer named UIElements use the UI extents, and all others use the game
	/// extents; an axis that is not aligned keeps its world position. For example, AlignYValue -1
	/// with a top extent of 5 gives y = -5.
	/// </summary>
	public void AlignMe()
	{
		Vector3 newPos=transform.position;
		
		float theTop   = 0;
		float theRight = 0;
		
		if(LayerMask.LayerToName(gameObject.layer) == "UIElements")
		{
			theTop   = InputComp.UITopExtent;
			theRight = InputComp.UIRightExtent;
		}
		else
		{
			theTop   = InputComp.GameTopExtent;
			theRight = InputComp.GameRightExtent;
		}
		
		
		if(AlignX)
		{
			newPos.x=theRight*AlignXValue;
			
			transform.position=newPos;
		}
		
		if(AlignY)
		{
			newPos.y=theTop*AlignYValue;
			
			transform.position=newPos;
		}

	}
	
	/// <summary>
	/// Toggles FacingRight between 1 and -1 and gives the sprite's x scale that sign.
	/// </summary>
	public void FlipH()
	{
		if(FacingRight== 1)
		{
			FacingRight=-1;
		}else
		{
			FacingRight=1;
		}
		Vector3 NewScr=SpriteObject.transform.localScale;
		// Abs keeps the magnitude, so each flip only changes the sign.
		NewScr.x=Mathf.Abs(NewScr.x)*FacingRight;
		
		SpriteObject.transform.localScale=NewScr;
	}
	
	/// <summary>
	/// Toggles FacingUp between 1 and -1 and gives the sprite's y scale that sign.
	/// </summary>
	public void FlipV()
	{
		if(FacingUp== 1)
		{
			FacingUp=-1;
		}else
		{
			FacingUp=1;
		}
		Vector3 NewScr=SpriteObject.transform.localScale;
		NewScr.y=Mathf.Abs(NewScr.y)*FacingUp;
		
		SpriteObject.transform.localScale=NewScr;
	}
}
