/*
 * Gathers mouse, keyboard and touch input into public flags and positions that other scripts read,
 * then turns them into taps, long taps, double taps, swipes and world positions. On handheld
 * devices Update first calls GetInput to read touch 0. On desktop the mouse and keyboard fields
 * are filled by OnGUI instead, which Unity calls apart from Update. UpdateCanvas recomputes the
 * camera extents every frame, and also in the editor outside play mode. While IsInputAllowed is
 * false, Update returns right after showing the blocked-input feedback, so the gesture flags keep
 * their last values. The On/Is/Get query methods pair one flag with a screen-rectangle hit test on
 * InputPosition.
 */
using UnityEngine;
using System.Collections;

/// A simple class that processes both mouse and Unity Remote (iOS) input. 
/// The InputController object aggregates input data and determines which object was tapped (called "Selection"). 
/// Check out the InputController prefab to see the available values of each of the controllers's public data. 


[ExecuteInEditMode]
public class InputController : MonoBehaviour
{
	public Camera GameCamera;
	public Camera UICamera;
    /// <summary>
    /// GetTouchScreenRect uses this to choose the left pixel edge: LEFT and NONE give 0, MID gives
    /// half the screen width, RIGHT gives the full width.
    /// </summary>
    public enum ScreenXDiv
    {
        LEFT,
        RIGHT,
        MID,
        NONE
    }
    /// <summary>
    /// GetTouchScreenRect uses this to choose the lower pixel edge (the origin is bottom-left):
    /// BOTTOM and NONE give 0, MID gives half the screen height, TOP gives the full height.
    /// </summary>
    public enum ScreenYDiv
    {
        BOTTOM,
        TOP,
        MID,
        NONE,
    }
    public ScreenXDiv screenXDiv;
    public ScreenYDiv screenYDiv;
    //Initialize
    public int TargetFPS = -1;
    //bool
    public bool IsInputAllowed = true;
    //=======================
	// MOUSE
	//=======================

	public bool IsMouse;
	public bool MouseLeftUp;
	public bool MouseLeftDown;
	public bool MouseMiddleUp;
	public bool MouseMiddleDown;
	public bool MouseRightUp;
	public bool MouseRightDown;

	//=======================
	// Keyboard
	//=======================
	public bool IsKeyboard;
	public bool IsCapsLock;
	public bool IsAltKey;
	public bool IsCtrlKey;

	public bool IsKeyUp;
	public bool IsKeyDown;
	public KeyCode KeyUpValue;
	public KeyCode KeyDownValue;

	//=======================
	// Touch Screen
	//=======================
	public bool InputDragging;
	public bool InputDown;
	public bool InputUp;
	public bool IsDown;
	public Vector2 TapPos;
	public bool Tapped;
	public bool LongTapped;
	public bool DoubleTapped;
    public bool SwipedLeft;
    public bool SwipedRight;
    public bool SwipedUp;
    public bool SwipedDown;
	//=======================
	// Common
	//=======================
	public Vector2 InputPosition;  // last (or current) input position.
	public Vector2 InputDelta;// The change in relative position of the last input event (mouse or touch)
	//=======================
	// Main World camera
	//=======================
	public Vector3 WorldPosition;
	public Vector3 GameWorldPosition;
	public Vector3 UIWorldPosition;
	//=======================
	// Devices Inputs
	//=======================
	public Vector3 Acceleration;

	//=======================
	// Camera Default Extents
	//=======================

	public float GameLeftExtent;
	public float GameRightExtent;
	public float GameTopExtent;
	public float GameBottomExtent;
	public float UILeftExtent;
	public float UIRightExtent;
	public float UITopExtent;
	public float UIBottomExtent;

	//=======================
	// Drag and Drop Variables
	//=======================

	public bool IsTouching;
	public bool IsReleased;
	/// <summary>
	/// Holds Time.time from the frame in which a release was registered; the tap classification in
	/// Update measures from it.
	/// </summary>
	public float InputTimer;
	/// <summary>
	/// Upper bound in seconds on Time.time minus InputTimer for a Tapped result; LongTapTime is the
	/// upper bound for LongTapped.
	/// </summary>
	public float ShortTapTime;
	public float LongTapTime;
	public bool DebugInput;

	Vector2 LastPos;
	Rect DebugRect;
	float TappedTime;
	float LongTappedTime;
	float DoubleTappedTime;
	public bool IsGamePaused = false;
	/// <summary>
	/// Activated and animated by CheckIfInputAllowed; the code here never deactivates it.
	/// </summary>
	public GameObject ListenIcon;
	public GameObject InputNotAllowedSprite;

	public bool IsListenIconTriggertByGame = false;
    
    //=======================
    // HUB Variables
    //=======================
    public bool IsInHUB;
    
    void OnEnable(){//to save transform data in Editor
        transform.hideFlags = HideFlags.None;
    }

	void Awake()
	{
		// Both tags must exist in the scene, because FindWithTag returns null otherwise and the
		// GetComponent call then throws.
		GameCamera=GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		UICamera=GameObject.FindWithTag("HUDCamera").GetComponent<Camera>();

		UpdateCanvas ();

        // Enforce a specific frame rate - Sets a nonbinding upper limit on the frame rate
		Application.targetFrameRate = TargetFPS;
		// Nothing else in this class assigns these two fields after this reset.
		screenXDiv = ScreenXDiv.NONE;
		screenYDiv = ScreenYDiv.NONE;
	}

	/// <summary>
	/// Unity can call this several times per frame, once per GUI event, so the fields it sets
	/// describe the latest event rather than the whole frame.
	/// </summary>
	void OnGUI()
	{

		if(SystemInfo.deviceType==DeviceType.Desktop ) 
		{
            //get event information
			Event E = Event.current;
			//=======================
			// Mouse information
			//=======================
			IsMouse = E.isMouse;
			IsKeyboard = E.isKey;
			IsKeyUp= (E.type == EventType.KeyUp);
			IsKeyDown = (E.type == EventType.KeyDown);
			
            //get keyboard input
			IsCapsLock = E.capsLock;
			IsAltKey = E.alt;
			IsCtrlKey = E.control;
			
			InputDragging = (E.type==EventType.MouseDrag);
			// Input.mousePosition is in pixels with the origin at the bottom-left, the same space
			// that the rect queries test against.
			InputPosition = Input.mousePosition;
			InputDelta = E.delta;
			// On desktop, tilt comes from the Horizontal and Vertical axes, each in -1..1, with z
			// fixed at 0.
			Acceleration = new Vector3(Input.GetAxis("Horizontal"),Input.GetAxis("Vertical"),0);
			
			if (IsMouse) {
				if (E.button == 0){
					if (E.type == EventType.MouseUp)
					{
						MouseLeftUp = true;
					}
					if (E.type == EventType.MouseDown)
					{
						MouseLeftDown = true;
					}
				}
				if (E.button == 1){
					if (E.type == EventType.MouseUp)
					{
						MouseRightUp = true;
					}
					if (E.type == EventType.MouseDown)
					{
						MouseRightDown = true;
					}
				}
				if (E.button == 2){
					if (E.type == EventType.MouseUp)
					{
						MouseMiddleUp = true;
					}
					if (E.type == EventType.MouseDown)
					{
						MouseMiddleDown = true;
					}
				}
				// These are true only in the frame the left button changes state, and they are
				// refreshed only while the current event is a mouse event.
				InputUp=Input.GetMouseButtonUp(0);
				InputDown=Input.GetMouseButtonDown(0);
				// On desktop a release of the right button is reported as a double tap.
				DoubleTapped = MouseRightUp;
                //***************
				if(InputUp)
				{
					TapPos = InputPosition;
				}
            }else {
                //if not mouse input
				MouseLeftUp = false;
				MouseLeftDown = false;
				MouseMiddleUp = false;
				MouseMiddleDown = false;
				MouseRightUp = false;
				MouseRightDown = false;
			}
			
			//=======================
			// Keyboard
			//=======================
			
			if (IsKeyboard)
			{
				if (IsKeyUp){
					KeyUpValue = E.keyCode;
				}
				if (IsKeyDown){
					KeyDownValue = E.keyCode;
				}
			}
		}
		else
		{
			Acceleration = Input.acceleration;
		}
		// DebugRect is the last rectangle built by GetTouchScreenRect or GetScreenRect, already
		// flipped into GUI coordinates.
		if (DebugInput)
		{
			GUI.Box(DebugRect, string.Empty);
		}

    }

	/// <summary>
	/// In the HUB the pointer is converted to a world point with the UI camera; otherwise the raw
	/// pixel position is used as the sprite's position.
	/// </summary>
	void ShowInputNotAllowed(){
		Vector3 pos = Vector3.zero;
		if(IsInHUB){
			pos = GetInHUBPosition();
		}else{
			pos = InputPosition;
		}

        
		// If the sprite is already showing, moving it and resetting the timer keeps it visible for
		// another full second.
		if(!InputNotAllowedSprite.activeSelf ){
			InputNotAllowedSprite.transform.position = pos;
			InputNotAllowedSprite.SetActive(true);
		}else{
			InputNotAllowedSprite.transform.position = pos;
			_notAllowedShowTime = 0;
		}
	}

	Vector2 GetInHUBPosition(){
		return UICamera.ScreenToWorldPoint(InputPosition);
	}

	float _notAllowedShowTime;
	/// <summary>
	/// Called every frame while input is blocked, it adds frame time until one second has passed
	/// and then hides the sprite; at 60 fps that takes about 60 frames.
	/// </summary>
	void HideInputNotAllowed(){
		if (InputNotAllowedSprite.activeSelf && _notAllowedShowTime < 1f) {
			_notAllowedShowTime += Time.deltaTime;
		}else{
			InputNotAllowedSprite.SetActive(false);
			_notAllowedShowTime = 0;
		}
	}

	/// <summary>
	/// Order matters here: touch is read first, the extents are refreshed next, then the blocked
	/// check runs before any flags are reset or gestures are derived.
	/// </summary>
	void Update()
	{
		// In edit mode, outside play, only the camera extents are kept current.
		if (Application.isEditor && !Application.isPlaying)
        {
			UpdateCanvas ();
			return;
		}
		GetInput ();

		UpdateCanvas ();

		// The call returns true when input is blocked, and this method then stops with every
		// gesture flag left unchanged.
		if(CheckIfInputAllowed()){
			return;
		}
        // The flags are cleared every frame, so a gesture set below stays true only until this
        // component's next Update.
        Tapped = false;
        LongTapped = false;
        // On handhelds GetInput has just set DoubleTapped for this frame.
        if (SystemInfo.deviceType != DeviceType.Handheld)
            DoubleTapped = false;
        SwipedLeft = false;
        SwipedRight = false;
        SwipedUp = false;
        SwipedDown = false;
        SwipeDelta = new Vector2(0, 0);
        // A zero delta ends the current swipe and re-arms it. On handhelds GetInput zeroes the
        // delta in every frame without a touch.
        if (InputDelta.sqrMagnitude == 0)
        {
            swiping = false;
            eventSent = false;
        }
        else
        {
            // On the first frame of movement only the start point is stored, and the early return
            // skips tap handling and world-position updates for that frame.
            if (!swiping)
            {
                swiping = true;
                lastPosition = InputPosition;
                return;
            }
            else if (!eventSent)
            {
                // The second moving frame decides the direction, with no distance threshold. A
                // start of (100,200) and a current position of (140,190) give (40,-10), which sets
                // both SwipedRight and SwipedDown.
                Vector2 delta = InputPosition - lastPosition;
                SwipeDelta = delta;
                if (delta.x > 0)
                {
                    SwipedRight = true;
                }
                if (delta.x < 0)
                {
                    SwipedLeft = true;
                }
                if (delta.y > 0)
                {
                    SwipedUp = true;
                }
                if (delta.y < 0)
                {
                    SwipedDown = true;
                }
                // This limits each continuous movement to one swipe event until the delta drops
                // back to zero.
                eventSent = true;
            }
        }
        if (Application.isEditor)
        {
            UpdateCanvas();
        }
		// IsDown stays true until a release, unlike InputDown, which tracks single events.
		if(InputDown)
		{
			IsDown=true;
			// The timer starts at the press (InputDown stays set while the finger is down), so the
			// release measures how long it was held.
			if(!IsTouching)
				InputTimer=Time.time;
			IsTouching=true;
			IsReleased=false;
			Tapped=false;
			LongTapped=false;
		}

		if(InputUp)
		{
			IsDown=false;
			// Because IsReleased is cleared once the release has been classified, each press is
			// counted at most once.
			if(IsTouching && !IsReleased)
			{
				IsTouching=false;
				IsReleased=true;
			}

		}


		if(IsReleased)
		{
			// The difference is measured from InputTimer. A value of ShortTapTime or less selects
			// Tapped; a value above it and up to LongTapTime selects LongTapped; anything larger
			// sets neither.
			if(Time.time-InputTimer<=ShortTapTime)
			{
                
                Tapped=true;
                // The coroutine clears the flag after 0.1 seconds, in addition to the per-frame
                // clearing above.
                StartCoroutine(ResetTap());
				
			}
			if ((Time.time-InputTimer>ShortTapTime) &&  (Time.time-InputTimer<=LongTapTime))
			{
                LongTapped =true;
                LongTappedTime =Time.time;
                StartCoroutine(ResetLongTap());
			}
			IsReleased=false;
		}

		// InputPosition has no z, so each converted point lies at the depth of its camera;
		// WorldPosition and GameWorldPosition get the same value.
		WorldPosition = GameCamera.ScreenToWorldPoint(InputPosition);
		GameWorldPosition =GameCamera.ScreenToWorldPoint(InputPosition);
		UIWorldPosition =UICamera.ScreenToWorldPoint(InputPosition);
		
		if(InputDown)
		{
			LastPos=InputPosition;
		}
	}
	
	void SetProperListenIcon()
	{
		ListenIcon tempListenIcon = ListenIcon.GetComponent<ListenIcon> ();
		if(tempListenIcon){
			tempListenIcon.SetListenIconToType(IsListenIconTriggertByGame ? ListenIconType.ActionIcon : ListenIconType.DefaultIcon);
		}	
	}

	/// <summary>
	/// Returns true when input is blocked. While blocked, the listen icon is forced on and its
	/// Animator gets InputAllowed set to false on every frame.
	/// </summary>
	bool CheckIfInputAllowed(){
		if (!IsInputAllowed) {
			if(!ListenIcon.activeSelf){
				ListenIcon.SetActive(true);
			}

			ListenIcon.GetComponent<Animator>().SetBool("InputAllowed", false);


			// A new press shows the not-allowed marker only while the game is not paused; the hide
			// timer runs either way.
			if(InputDown && !IsGamePaused){
				ShowInputNotAllowed();
			}

			HideInputNotAllowed();
			return true;
		} else {
			// When input is allowed again, the animator is told so only if the icon is active, and
			// any visible marker is hidden at once.
			if(ListenIcon.activeSelf){
				ListenIcon.GetComponent<Animator>().SetBool("InputAllowed", true);
			}

			if(InputNotAllowedSprite.activeSelf){
				InputNotAllowedSprite.SetActive(false);
			}
			return false;
		}
	}

	/// <summary>
	/// Either camera is found again by tag if the reference is missing. The extents are half-sizes
	/// measured from the camera's centre and do not include the camera's position.
	/// </summary>
	void UpdateCanvas()
	{

		if(!GameCamera)
			GameCamera=GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		if(!UICamera)
			UICamera=GameObject.FindWithTag("HUDCamera").GetComponent<Camera>();

		// For example, an orthographic size of 5 on a 1920x1080 screen gives W = 5*1920/1080 ≈
		// 8.89, so left is -8.89, right is 8.89, top is 5 and bottom is -5.
		float H=GameCamera.orthographicSize;
		float W= H*Screen.width/Screen.height;
		GameLeftExtent =-W;
		GameRightExtent =W;
		GameTopExtent =H;
		GameBottomExtent=-H;

		H=UICamera.orthographicSize;
		W= H*Screen.width/Screen.height;
		UILeftExtent=-W;
		UIRightExtent=W;
		UITopExtent=H;
		UIBottomExtent=-H;
	}
	IEnumerator ResetTap()
	{
        yield return new WaitForSeconds(0.1f);
        Tapped = false;
        
	}
	IEnumerator ResetLongTap()
	{
		yield return new WaitForSeconds(0.1f);
        LongTapped = false;
	}
	//===========================================
	public Rect GetTouchScreenRect(ScreenXDiv startScreenX, float xWidth, ScreenYDiv startScreenY, float yHeight)
	{
		// Builds a pixel rectangle in which the chosen division sets the minimum corner and the
		// fractions set the maximum. On a 1000x800 screen, MID with xWidth 1 spans x 500..1000,
		// and MID with yHeight 1 spans y 400..800.
		Rect ObjectScreenRect= new Rect(0f,0f,0f,0f);

		Vector3[] ObjectSilhouette = new Vector3[8];
		float ScreenWidth=Screen.width;
		float ScreenHeight=Screen.height;

		if(!GameCamera){
			Debug.Log("No Game Camera Defined !");
			return ObjectScreenRect;
		}
		float minx = 0;
		float  miny = 0;
		float maxx = ScreenWidth;
		float maxy =ScreenHeight;

        switch (startScreenX)
        {
            case ScreenXDiv.LEFT:
                minx = 0;
                break;
            case ScreenXDiv.MID:
                minx = ScreenWidth * 0.5f;
                break;
            case ScreenXDiv.RIGHT:
                minx = ScreenWidth;
                break;
            case ScreenXDiv.NONE:
                minx = 0;
                break;
        }
        switch (startScreenY)
        {
            case ScreenYDiv.TOP:
                miny = ScreenHeight;
                break;
            case ScreenYDiv.MID:
                miny = ScreenHeight * 0.5f;
                break;
            case ScreenYDiv.BOTTOM:
                miny = 0;
                break;
            case ScreenYDiv.NONE:
                miny = 0;
                break;
        }

        // The maximum is a fraction of the whole screen, not a size added to the minimum, so MID
        // with xWidth 0.5 gives a zero-width rectangle.
        maxx = ScreenWidth * xWidth;
        maxy = ScreenHeight * yHeight;

		//***********************
		ObjectScreenRect=Rect.MinMaxRect(minx,miny,maxx,maxy);
		// The copy has its y flipped for OnGUI, which places the origin at the top-left.
		DebugRect=ObjectScreenRect;
		DebugRect.y=Screen.height-DebugRect.y-DebugRect.height;
		return ObjectScreenRect;
    }
    //=================================================================================
    //=================================================================================
    //===================================================================================
    public Rect GetScreenRect(GameObject Go)
	{
		// Returns a zero rectangle when no camera is set, when the object has none of the three
		// renderer types, or when its centre projects behind the camera. Rect.Contains rejects
		// every point for a zero rectangle.
		Rect ObjectScreenRect= new Rect(0f,0f,0f,0f);

		Vector3[] ObjectSilhouette = new Vector3[8];


		if(!GameCamera && !UICamera){
			Debug.Log("No Cameras Defined !");
			return ObjectScreenRect;
		}
		Camera ObjectCamera;
		// Objects on the layer named "UI" are projected with the HUD camera, and all others with
		// the game camera.
		if (LayerMask.LayerToName(Go.layer)=="UI")
			ObjectCamera = UICamera;
		else
			ObjectCamera = GameCamera;
		if(Go.GetComponent<MeshRenderer>() || Go.GetComponent<SpriteRenderer>() || Go.GetComponent<SkinnedMeshRenderer>())
		{
			Bounds objectBound=Go.gameObject.GetComponent<Renderer>().bounds;
			if(ObjectCamera.WorldToScreenPoint(objectBound.center).z<0 )
			{
				return ObjectScreenRect;
			}
			
			// All eight corners of the world-space bounding box are projected, so the result is
			// the screen-aligned box that encloses the object from any viewpoint.
			ObjectSilhouette[0]=ObjectCamera.WorldToScreenPoint(new Vector3(objectBound.center.x +objectBound.extents.x,objectBound.center.y +objectBound.extents.y,objectBound.center.z +objectBound.extents.z));
			ObjectSilhouette[1]=ObjectCamera.WorldToScreenPoint(new Vector3(objectBound.center.x +objectBound.extents.x,objectBound.center.y+ objectBound.extents.y,objectBound.center.z - objectBound.extents.z));
			ObjectSilhouette[2]=ObjectCamera.WorldToScreenPoint(new Vector3(objectBound.center.x +objectBound.extents.x,objectBound.center.y- objectBound.extents.y,objectBound.center.z +objectBound.extents.z));
			ObjectSilhouette[3]=ObjectCamera.WorldToScreenPoint(new Vector3(objectBound.center.x +objectBound.extents.x,objectBound.center.y- objectBound.extents.y,objectBound.center.z - objectBound.extents.z));
			ObjectSilhouette[4]=ObjectCamera.WorldToScreenPoint(new Vector3(objectBound.center.x -objectBound.extents.x,objectBound.center.y +objectBound.extents.y,objectBound.center.z +objectBound.extents.z));
			ObjectSilhouette[5]=ObjectCamera.WorldToScreenPoint(new Vector3(objectBound.center.x -objectBound.extents.x,objectBound.center.y +objectBound.extents.y,objectBound.center.z - objectBound.extents.z));
			ObjectSilhouette[6]=ObjectCamera.WorldToScreenPoint(new Vector3(objectBound.center.x -objectBound.extents.x,objectBound.center.y -objectBound.extents.y,objectBound.center.z +objectBound.extents.z));
			ObjectSilhouette[7]=ObjectCamera.WorldToScreenPoint(new Vector3(objectBound.center.x -objectBound.extents.x,objectBound.center.y -objectBound.extents.y,objectBound.center.z - objectBound.extents.z));
			
			// The minimum and maximum are taken per component over the projected corners to form
			// the enclosing pixel rectangle.
			Vector3 min = ObjectSilhouette[0];
			Vector3 max = ObjectSilhouette[0];
			
			for (int i = 1; i < ObjectSilhouette.Length; ++i) 
			{
				min = Vector3.Min(min, ObjectSilhouette[i]);
				max = Vector3.Max(max, ObjectSilhouette[i]);
			}
			ObjectScreenRect=Rect.MinMaxRect(min.x,min.y,max.x,max.y);

		}
		DebugRect=ObjectScreenRect;
		DebugRect.y=Screen.height-DebugRect.y-DebugRect.height;
		return ObjectScreenRect;

	}
    //=================================================================================
    public Rect GetObjectRect(GameObject Go)
	{
        // Gives the same result as GetScreenRect.
        return GetScreenRect(Go);
	}

	void GetInput()
	{
		// Only touch 0 is read, and only on handheld devices; on desktop the fields come from
		// OnGUI.
		if(SystemInfo.deviceType==DeviceType.Handheld ) {
            // The delta is zeroed every frame, so a frame without touches ends any swipe in
            // Update; InputUp is cleared too, so it holds only in the release frame.
            InputDelta = Vector2.zero;
            InputUp = false;
            if (Input.touchCount > 0)
            {

				InputDelta = Input.GetTouch(0).deltaPosition;
				

                if (Input.touchCount > 0)
                {

                    // On this device type TapPos is recorded when the touch begins, while on
                    // desktop it is recorded at release.
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {

						InputDown = true;
                        InputUp=false;
						// A new touch ends any earlier one whose release fell while input was
						// blocked, so Update times this press from its own start.
						IsTouching=false;
                        InputPosition = Input.GetTouch(0).position;
						TapPos=InputPosition;
						DoubleTapped = false;
						InputDragging=false;
                    }
                }
				if(Input.GetTouch(0).phase==TouchPhase.Moved)
				{
					InputDown = true;
                    InputUp=false;
					InputPosition=Input.GetTouch(0).position;
					InputDragging=true;
				}
				if (Input.GetTouch (0).phase == TouchPhase.Ended) {
					InputDown = false;
                    InputUp=true;
					InputPosition=Input.GetTouch(0).position;
					InputDragging=false;
				}
                // Unity's tapCount counts quick successive taps at about the same place; two or
                // more are reported as a double tap.
                if (Input.GetTouch(0).tapCount >= 2)
                {
                    DoubleTapped = true;
                }
            } ;


        }
        // This runs on every device type, after any touch update.
        LastPos = InputPosition;
	}

    
	/// <summary>
	/// IsTouching stays true from a press until Update processes its release, so this reports a
	/// held touch over the object.
	/// </summary>
	public bool OnTouching(GameObject Go)
	{
		if(IsTouching){
			if(GetScreenRect(Go).Contains(InputPosition))
			{
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// Tapped is set by Update's release classification, so the position tested is the release
    /// position.
    /// </summary>
    public bool OnTapped(GameObject Go)
    {
        if (Tapped)
		{
			if(GetScreenRect(Go).Contains(InputPosition))
			{
                return true;				
			}			
		}
        return false;
    }
    public bool OnLongTapped(GameObject Go)
    {
        if (LongTapped)
        {
            if (GetScreenRect(Go).Contains(InputPosition))
            {
                return true;
            }
        }
        return false;
    }
	/// <summary>
	/// This requires both the release flag and DoubleTapped in the same frame, with the position
	/// inside the object's rectangle.
	/// </summary>
	public bool OnDoubleTapped(GameObject Go)
	{
		if(InputUp)
		{
			if(GetScreenRect(Go).Contains(InputPosition)&&DoubleTapped)
			{
				return true;				
			}			
		}
        return false;
	}

    public bool IsDragging(GameObject Go)
    {
        if (InputDragging)
        {
            if (GetScreenRect(Go).Contains(InputPosition))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsSwipedRight(GameObject Go)
    {
        if (SwipedRight)
        {
            if (GetScreenRect(Go).Contains(InputPosition))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsSwipedLeft(GameObject Go)
    {
        if (SwipedLeft)
        {
            if (GetScreenRect(Go).Contains(InputPosition))
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// The screen-region swipe queries test the position from the frame that decided the swipe,
    /// which is the second moving frame, not the start point.
    /// </summary>
    public bool IsScreenSwipedRight(ScreenXDiv startScreenX, float xWidth, ScreenYDiv startScreenY, float yHeight)
    {
        if (SwipedRight)
        {
            if (GetTouchScreenRect(startScreenX, xWidth, startScreenY, yHeight).Contains(InputPosition))
            {
                return true;
            }
        }
        return false;
    }
    public bool IsScreenSwipedLeft(ScreenXDiv startScreenX, float xWidth, ScreenYDiv startScreenY, float yHeight)
    {
        if (SwipedLeft)
        {
            if (GetTouchScreenRect(startScreenX, xWidth, startScreenY, yHeight).Contains(InputPosition))
            {
                return true;
            }
        }
        return false;
    }
    public bool IsScreenSwipedUp(ScreenXDiv startScreenX, float xWidth, ScreenYDiv startScreenY, float yHeight)
    {
        if (SwipedUp)
        {
            if (GetTouchScreenRect(startScreenX, xWidth, startScreenY, yHeight).Contains(InputPosition))
            {
                return true;
            }
        }
        return false;
    }
    public bool IsScreenSwipedDown(ScreenXDiv startScreenX, float xWidth, ScreenYDiv startScreenY, float yHeight)
    {
        if (SwipedDown)
        {
            if (GetTouchScreenRect(startScreenX, xWidth, startScreenY, yHeight).Contains(InputPosition))
            {
                return true;
            }
        }
        return false;
    }
    public bool IsSwipedUp(GameObject Go)
    {
        if (SwipedUp)
        {
            if (GetScreenRect(Go).Contains(InputPosition))
            {
                return true;
            }
        }
        return false;
    }
    public bool IsSwipedDown(GameObject Go)
    {
        if (SwipedDown)
        {
            if (GetScreenRect(Go).Contains(InputPosition))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// InputUp is the release flag, which is updated per event on desktop and per touch phase on
    /// handhelds.
    /// </summary>
    public bool GetInputUp(GameObject Go)
	{
        if (InputUp)
		{
			if(GetScreenRect(Go).Contains(InputPosition))
			{
                return true;				
			}			
		}
        return false;
    }
	//==========================
	public bool GetInputDown(GameObject Go)
	{
        // This uses the held state IsDown, so it stays true for every frame the press continues
        // over the object.
        if (IsDown)
		{
			if(GetScreenRect(Go).Contains(InputPosition))
			{
                return true;				
			}			
		}
        return false;
    }
//==========================
	public bool GetInputInside(GameObject Go)
	{
		// No gesture flag is checked, so this reports only whether the pointer lies over the
		// object.
		if(GetScreenRect(Go).Contains(InputPosition))
		{
			return true;				
		}			
		return false;
	}

    /// <summary>
    /// Swipe state: the start point of the current movement, the first measured movement, whether a
    /// movement is in progress, and whether it has already produced its event.
    /// </summary>
    private Vector2 lastPosition;
    public Vector2 SwipeDelta;
    private bool swiping;
    private bool eventSent;

}
