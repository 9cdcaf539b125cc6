/*
 * Drives one drag-and-drop piece made of a draggable thumb and a target, and also lays the piece
 * out in the editor because it runs in edit mode. In edit mode Update rebuilds or restyles the
 * Target and Thumb children and records their positions as TargetPoint and ThumbPoint. In play
 * mode Update moves the thumb with the pointer. A drop within ErrorMargin of TargetPoint reveals
 * the target and runs RightAction, while any other release puts the thumb back and runs
 * WrongAction. The parent DragDropController is shared state: its IsDraggingChild flag lets one
 * sibling drag at a time, and its SnapOnRelease flag chooses whether placement is tested while
 * dragging or only on release.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class DraggableController : MonoBehaviour
{
	public int TargetSortOrder;
	/// <summary>
	/// 0 builds the target as a plain sprite object; any other value instantiates TargetPrefab
	/// instead. The two kinds are scaled differently: z stays 1 for sprites, and prefabs are scaled
	/// uniformly.
	/// </summary>
	public int TargetType;
	public Vector3 TargetPoint;
	public GameObject TargetPrefab;
	public Sprite TargetSprite;
	public Color TargetColor = new Color(1f, 1f, 1f, 1f);
	public float TargetScale = 1f;
	public int OnDropTargetSortOrder;
	public Color OnDropTargetColor = new Color(1f, 1f, 1f, 1f);
	public float OnDropTargetScale = 1f;
	public bool TargetDeActiveAtStart;
	public bool TargetActiveAtDrop;

	public int ThumbSortOrder;
	public Vector3 ThumbPoint;
	public Sprite ThumbSprite;
	public Color ThumbColor = new Color(1f, 1f, 1f, 1f);
	public float ThumbScale = 1f;
	public Color OnDragThumbColor = new Color(1f, 1f, 1f, 1f);
	public float OnDragThumbScale = 1f;
	public int OnDragThumbSortOrder;

	public bool OnDropDeactivate;
	public Color OnDropThumbColor = new Color(1f, 1f, 1f, 1f);
	public float OnDropThumbScale = 1f;
	public int OnDropThumbSortOrder;

	public GameObject TargetObject;
	public GameObject ThumbObject;
	public GameObject RightTriggerObject;
	public string RightTriggerEvent;
	public AudioClip RightAudio;
	public float RightWaitTime;
	public bool RightScaleAnim;
	public float RightScale = 2f;
	public float RightScaleSpeed = 30f;
	public bool FadeOutItem;
	public float FadeOutSpeed = 2f;
	public bool IsFadingOut;
	
	public GameObject WrongTriggerObject;
	public string WrongTriggerEvent;
	public AudioClip WrongAudio;
	public float WrongWaitTime;

	/// <summary>
	/// Largest distance between the thumb's position and TargetPoint that still counts as a correct
	/// drop; for example with 0.5, a thumb 0.4 units from the point is placed.
	/// </summary>
	public float ErrorMargin;
	public bool SnapOnRelease;

	public float ThumbYOffset = 0f;
	
	/// <summary>
	/// Last seen inspector values, compared in edit mode so the target is rebuilt only when the
	/// value actually changes.
	/// </summary>
	private int Prev_TargetType;
	private GameObject Prev_TargetPrefab;
	private GameObject Prev_ThumbPrefab;

	private SpriteRenderer TargetRenderer;
	private SpriteRenderer ThumbRenderer;

	private InputController InputControl;

	private GameObject DD_Parent;
	private DragDropController DD_ParentController;

	private GameObject DragableParticle;

	/// <summary>
	/// Set once the piece is correctly dropped; after that Update returns early, and nothing in
	/// this class sets it back.
	/// </summary>
	private bool Placed;
	/// <summary>
	/// True only while this piece holds the drag; it is the per-piece counterpart of the parent's
	/// IsDraggingChild flag.
	/// </summary>
	private bool DraggingMe;
	private bool isDragged = false;
	private bool ActiveSelected;
	/// <summary>
	/// While a piece is inactive and unplaced, it switches input off through InputController;
	/// Activate, DeActivate, RightAction and the end of ScaleMe change it.
	/// </summary>
	public bool Active = false;
	AudioController _AudioController;
	/// <summary>
	/// Marks that a drag began, so the release branch in Update runs once per drag rather than on
	/// every frame the pointer is up.
	/// </summary>
	private bool dragStarted;
	AudioMixer audioMixer;
	GameManager gameManager;
	
	void Start ()
	{
		// Lookups run only in play mode, since edit-mode updates need none of these objects; they
		// require a parent with a DragDropController and scene objects with the named tags.
		if (Application.isPlaying)
		{
			DD_Parent = transform.parent.gameObject;
			DD_ParentController = DD_Parent.GetComponent<DragDropController>();
			
			InputControl = GameObject.FindWithTag("InputController").GetComponent<InputController>();
			_AudioController = GameObject.Find("AudioController").GetComponent<AudioController>();
			audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();

			// InitObject already ran from OnEnable, which Unity calls before Start; running it
			// again only re-caches the renderers and re-hides the target.
			InitObject();
			dragStarted = false;

			if (DD_ParentController.DragParticle)
			{
				// One particle instance is made per piece and parented to the thumb at its origin,
				// so it follows the thumb while dragging; it stays hidden until a drag starts.
				DragableParticle = Instantiate(DD_ParentController.DragParticle, Vector3.zero, Quaternion.identity) as GameObject;
				DragableParticle.transform.parent = ThumbObject.transform;
				DragableParticle.transform.localPosition = Vector3.zero;
				DragableParticle.SetActive(false);
			}
		}
	}
	
	void OnEnable()
	{
		InitObject();
	}

	void Update ()
	{
		// Each frame every piece writes the shared input flag: an inactive, unplaced piece turns
		// it off and stops here, while an active or placed one turns it back on.
		if(!Active && Application.isPlaying && !Placed)
		{
			if(InputControl.IsInputAllowed)
				InputControl.IsInputAllowed =false;
			return;
		}
		if(Application.isPlaying && !InputControl.IsInputAllowed)
			InputControl.IsInputAllowed =true;

		// Placed pieces stop here, after re-enabling input above. In edit mode Active is ignored,
		// so the layout code below still runs.
		if(Placed || (!Active && Application.isPlaying))
			return;

		if (GameManager.Instance && GameManager.Instance.GameIsPaused)
		{
			return;
		}

		// Edit-mode layout keeps Target and Thumb in step with the inspector fields each time the
		// editor updates the object.
		if (Application.isEditor && !Application.isPlaying)
		{
			// Changing the type destroys the old target and builds the new kind, which also clears
			// the field of the other kind (TargetPrefab or TargetSprite).
			if (Prev_TargetType != TargetType)
			{
				Prev_TargetType = TargetType;
				UpdateTarget ();
			}

			// A rebuild happens only when a prefab is set, so clearing the field keeps the
			// existing target.
			if (Prev_TargetPrefab != TargetPrefab && TargetPrefab != null)
			{
				Prev_TargetPrefab = TargetPrefab;
				UpdateTargetPrefab();
			}
			
			UpdateTargetSprite();
			UpdateThumbSprite();
			SetScales();
			SetProperties();
			
			// The points are read from the children here, so moving Target or Thumb in the scene
			// sets the drop point and the home point.
			if (TargetObject)
			{
				TargetPoint = TargetObject.transform.position;
			}
			
			if (ThumbObject)
			{
				ThumbPoint = ThumbObject.transform.position;
			}
			
			// Keeps this object at its parent's origin, so only the children's positions carry the
			// layout.
			transform.localPosition = Vector3.zero;
		}

		if (Application.isPlaying) 
		{

			//Game has started
			//If this is being dragged
			if (InputControl.IsDragging (ThumbObject) && !DD_ParentController.IsDraggingChild && !Placed) {
				// The parent's IsDraggingChild works as a lock: a piece starts dragging only when
				// no sibling holds it, and then takes it here.
				DraggingMe = true;
				DD_ParentController.IsDraggingChild = true;
				dragStarted = true;
			}

			// Lifting the pointer ends the drag and frees the lock; because DraggingMe is now
			// false, the release branch below runs in the same frame.
			if (!InputControl.IsDown && DraggingMe) {
				DraggingMe = false;
				DD_ParentController.IsDraggingChild = false;
				if (DragableParticle)
					DragableParticle.SetActive(false);
			}
			if (DraggingMe) {
				if (DragableParticle)
					DragableParticle.SetActive(true);
				isDragged = true;
				//Scale and Position
				ThumbObject.transform.localScale = new Vector3(OnDragThumbScale, OnDragThumbScale, 1);
				ThumbRenderer.color = OnDragThumbColor;
				ThumbRenderer.sortingOrder = OnDragThumbSortOrder;

				// Only x and y follow the pointer; z is kept so the thumb's depth does not change
				// while it is dragged.
				Vector3 tmpPosition = ThumbObject.transform.position;
				tmpPosition.x = InputControl.WorldPosition.x;
				tmpPosition.y = InputControl.WorldPosition.y;
				ThumbObject.transform.position = tmpPosition;
				
				//If thumb is close enough
				if (Vector3.Distance(ThumbObject.transform.position, TargetPoint) <= ErrorMargin && !Placed && !DD_ParentController.SnapOnRelease)
				{
					// Without SnapOnRelease a piece is placed as soon as it comes within
					// ErrorMargin while still held. The thumb returns to ThumbPoint in its drop
					// scale and colour, and the target is shown in its drop style.
					Placed = true;
					DraggingMe = false;
					ThumbObject.transform.position = ThumbPoint;
					ThumbObject.transform.localScale = new Vector3(OnDropThumbScale, OnDropThumbScale, 1);
					ThumbRenderer.color = OnDropThumbColor;
					
					TargetObject.SetActive(true);

					// Sprite targets (type 0) are made visible and recoloured with z scale 1;
					// other types only get the uniform drop scale.
					if(TargetType == 0)
					{
						if(TargetRenderer)
						{
							TargetRenderer.enabled = true;
							TargetRenderer.color = OnDropTargetColor;
							TargetRenderer.sortingOrder = OnDropTargetSortOrder;
						}
						TargetObject.transform.localScale = new Vector3(OnDropTargetScale, OnDropTargetScale, 1);
					}
					else{
						TargetObject.transform.localScale = new Vector3(OnDropTargetScale, OnDropTargetScale,OnDropTargetScale);
					}
					DD_ParentController.PlayCongrats();
					RightAction();
				}
					
			}
			else if(dragStarted) //Released
			{
				// Both drag flags are cleared before the outcome is decided, so this branch runs
				// once per release.
				dragStarted = false;
				isDragged =false;
				if (!Placed)
				{
					//Replace thumb
					if (!DD_ParentController.SnapOnRelease)
					{
						// In immediate mode, any release that has not already placed the piece is
						// wrong: the thumb goes back to ThumbPoint with its resting scale, colour
						// and sorting order.
						ThumbObject.transform.position = ThumbPoint;
						ThumbObject.transform.localScale = new Vector3(ThumbScale, ThumbScale, 1);
						ThumbRenderer.color = ThumbColor;
						ThumbRenderer.sortingOrder = ThumbSortOrder;
						
						DD_ParentController.PlayEncourage();
						
						WrongAction();	
					}
					else
					{
						// With SnapOnRelease the distance test happens only here, at the moment of
						// release.
						if (Vector3.Distance(ThumbObject.transform.position, TargetPoint) <= ErrorMargin && !Placed)
						{
							Placed = true;
							DraggingMe = false;
							// When the item will fade out, the thumb stays where it was dropped,
							// so the fade plays at the drop spot.
							if(!FadeOutItem)
							{
								ThumbObject.transform.position = ThumbPoint;
								ThumbObject.transform.localScale = new Vector3(OnDropThumbScale, OnDropThumbScale, 1);
							}
							ThumbRenderer.color = OnDropThumbColor;
							
							TargetObject.SetActive(true);

							if(TargetType == 0)
							{
								if(TargetRenderer)
								{
									TargetRenderer.enabled = true;
									TargetRenderer.color = OnDropTargetColor;
									TargetRenderer.sortingOrder = OnDropTargetSortOrder;
								}
								TargetObject.transform.localScale = new Vector3(OnDropTargetScale, OnDropTargetScale, 1);
							}
							else{
								TargetObject.transform.localScale = new Vector3(OnDropTargetScale, OnDropTargetScale,OnDropTargetScale);
							}
							DD_ParentController.PlayCongrats();
							
							RightAction();
						}
						else
						{
							//Replace thumb
							ThumbObject.transform.position = ThumbPoint;
							ThumbObject.transform.localScale = new Vector3(ThumbScale, ThumbScale, 1);
							ThumbRenderer.color = ThumbColor;
							ThumbRenderer.sortingOrder = ThumbSortOrder;
							
							DD_ParentController.PlayEncourage();
							
							WrongAction();
						}
						
					}
					
				}
				
			}
		}
	}
	
	IEnumerator PlayCongratsNow()
	{
		// Each audio call's return value is used as the wait in seconds, so the congratulation
		// sound starts only after the first returned time has passed.
		yield return new WaitForSeconds(audioMixer.PlaySfx2Overlap(25));
		yield return new WaitForSeconds(_AudioController.PlayCongrats());
	}
	IEnumerator PlayTryNow()
	{
		yield return new WaitForSeconds(_AudioController.PlayWrong());
	}
		
	/// <summary>
	/// Draws the drop point, the home point and a line between them in the Scene view, so the
	/// layout can be checked outside play mode.
	/// </summary>
	void OnDrawGizmos()
	{	
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(TargetPoint, 0.1f);
		Gizmos.DrawWireSphere(ThumbPoint, 0.1f);
		Gizmos.DrawLine(TargetPoint, ThumbPoint);
	}

	/// <summary>
	/// Caches the sprite renderers. A prefab target (non-zero type) is not looked up here, so the
	/// sprite colour and order code skips it.
	/// </summary>
	void InitObject()
	{
		if (TargetType == 0 && TargetObject)
		{
			TargetRenderer = TargetObject.GetComponent<SpriteRenderer>();
		}
		if (ThumbObject)
		{
			ThumbRenderer = ThumbObject.GetComponent<SpriteRenderer>();
		}
		// Hiding the target only in play mode keeps it visible while the layout is edited.
		if(Application.isPlaying && TargetDeActiveAtStart)
		{
			TargetObject.SetActive(false);
		}
	}

	void SetProperties()
	{
		// Only type 1 targets get the layer and sorting order pushed to every child renderer; type
		// 0 uses the single SpriteRenderer below.
		if (TargetType == 1 && TargetObject)
		{
			Renderer[] tempRenderer = TargetObject.GetComponentsInChildren<Renderer> ();
			foreach (Renderer c in tempRenderer) {
				c.gameObject.layer = TargetObject.layer;
				c.sortingOrder = TargetSortOrder;
			}
		}
		if (TargetRenderer)
		{
			TargetRenderer.sortingOrder = TargetSortOrder;
			TargetRenderer.color = TargetColor;
		}
		if (ThumbRenderer)
		{
			ThumbRenderer.sortingOrder = ThumbSortOrder;
			ThumbRenderer.color = ThumbColor;
		}	
	}

	void SetScales()
	{
		if (TargetObject)
		{
			if(TargetType == 0)
			{
				// Writes the scale only when it differs from the wanted value.
				if(TargetObject.transform.localScale != new Vector3(TargetScale, TargetScale,1))
				{
					TargetObject.transform.localScale = new Vector3(TargetScale, TargetScale,1);
				}	
			}
			else
			{
				if(TargetObject.transform.localScale != new Vector3(TargetScale, TargetScale,TargetScale))
				{
					TargetObject.transform.localScale = new Vector3(TargetScale, TargetScale,TargetScale);
				}	
			}
			
		}
		if (ThumbObject)
		{
			ThumbObject.transform.localScale = new Vector3(ThumbScale, ThumbScale, 1);
		}
	}

	void UpdateYOffset(float Value)
	{
		ThumbYOffset = Value;
	}

	/// <summary>
	/// Rebuilds the target after a type change. DestroyImmediate is used because deferred Destroy
	/// is not allowed outside play mode, where this runs.
	/// </summary>
	void UpdateTarget()
	{
		if (TargetObject)
		{
			DestroyImmediate(TargetObject);
		}
		
		if (TargetType == 0)
		{
			TargetPrefab = null;
			
			// A sprite target is a new empty object with a SpriteRenderer, named Target and placed
			// at this object's origin on its layer; UpdateTargetSprite fills in its sprite later.
			TargetObject = new GameObject();
			TargetObject.AddComponent<SpriteRenderer>();
			TargetRenderer = TargetObject.GetComponent<SpriteRenderer>();
			TargetObject.name = "Target";
			TargetObject.transform.rotation = Quaternion.identity;
			TargetObject.transform.parent = transform;
			TargetObject.transform.localPosition = Vector3.zero;
			TargetObject.layer = gameObject.layer;
		}
		else
		{
			TargetSprite = null;
			TargetRenderer = null;
			
			// With no prefab set, the old target is still destroyed and no new one is made.
			if (TargetPrefab)
			{
				TargetObject = Instantiate(TargetPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				TargetObject.name = "Target";
				TargetObject.transform.rotation = Quaternion.identity;
				TargetObject.transform.parent = transform;
				TargetObject.transform.localPosition = Vector3.zero;
				TargetObject.layer = gameObject.layer;
				
				Renderer[] tempRenderer = TargetObject.GetComponentsInChildren<Renderer> ();
				foreach (Renderer c in tempRenderer) {
					c.gameObject.layer = TargetObject.layer;
					c.sortingOrder = TargetSortOrder;
				}
			}
		}
	}
	/// <summary>
	/// Rebuilds the thumb as an empty sprite object named Thumb at this object's origin, destroying
	/// any existing thumb first.
	/// </summary>
	void UpdateThumb()
	{
		if (ThumbObject)
		{
			DestroyImmediate(ThumbObject);
		}
		
		ThumbObject = new GameObject();
		
		ThumbObject.AddComponent<SpriteRenderer>();
		ThumbRenderer = ThumbObject.GetComponent<SpriteRenderer>();
		ThumbObject.name = "Thumb";
		ThumbObject.transform.rotation = Quaternion.identity;
		ThumbObject.transform.parent = transform;
		ThumbObject.transform.localPosition = Vector3.zero;
		ThumbObject.layer = gameObject.layer;
	}
	/// <summary>
	/// Replaces the target with a fresh instance of TargetPrefab at this object's origin, and
	/// applies the layer and TargetSortOrder to every child renderer.
	/// </summary>
	void UpdateTargetPrefab()
	{
		if (TargetPrefab)
		{
			if(TargetObject)
			{
				DestroyImmediate(TargetObject);
			}
			
			if(TargetPrefab)
			{
				TargetObject = Instantiate(TargetPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				TargetObject.name = "Target";
				TargetObject.transform.rotation = Quaternion.identity;
				TargetObject.transform.parent = transform;
				TargetObject.transform.localPosition = Vector3.zero;
				TargetObject.layer = gameObject.layer;
				
				Renderer[] tempRenderer = TargetObject.GetComponentsInChildren<Renderer> ();
				foreach (Renderer c in tempRenderer) {
					c.gameObject.layer = TargetObject.layer;
					c.sortingOrder = TargetSortOrder;
				}
			}
		}
	}
	/// <summary>
	/// Pushes the inspector sprite and sorting order onto the cached renderer on each edit-mode
	/// update.
	/// </summary>
	void UpdateTargetSprite()
	{
		if (TargetRenderer)
		{
			TargetRenderer.sprite = TargetSprite;
			TargetRenderer.sortingOrder = TargetSortOrder;
		}
	}
	void UpdateThumbSprite()
	{
		if (ThumbRenderer)
		{
			ThumbRenderer.sprite = ThumbSprite;
			ThumbRenderer.sortingOrder = ThumbSortOrder;
		}
	}

	/// <summary>
	/// Handles a correct drop. Active is cleared first, then the optional message is sent by name
	/// and a particle is spawned at the target. Then one of the follow-ups below runs, and each one
	/// ends in the parent's UpdatePieces.
	/// </summary>
	void RightAction ()
	{
		Active = false;
		// The drop ends the drag on every branch, so the next piece can be dragged.
		DD_ParentController.IsDraggingChild = false;
		if (RightTriggerObject && RightTriggerEvent.Length != 0)
		{
			RightTriggerObject.SendMessage(RightTriggerEvent);
		}
		if (DD_ParentController.ParticleObject)
		{
			Instantiate(DD_ParentController.ParticleObject, TargetObject.transform.position, Quaternion.identity);
		}
		
		// The scale animation wins over the fade when both are set; when RightScale equals
		// TargetScale there is nothing to animate, and the pieces update at once.
		if(RightScaleAnim)
		{
			if(RightScale != TargetScale)
				StartCoroutine(ScaleMe());
			else
				DD_ParentController.UpdatePieces();
		}
		else if(FadeOutItem)
		{
			StartCoroutine(FadeMeOut());
		}
		else
		{
			DD_ParentController.UpdatePieces();
		}
	}

	void UpdateThumbPoint(Vector3 Position)
	{
		ThumbPoint = Position;
	}

	/// <summary>
	/// Fades the thumb's alpha from 1 to 0 while keeping its colour, with IsFadingOut raised for
	/// the duration; afterwards the parent updates the pieces.
	/// </summary>
	IEnumerator FadeMeOut()
	{
		float t = 0f;
		Color tObjectColor = ThumbObject.GetComponent<SpriteRenderer>().color;
		IsFadingOut = true;
		while (t < 1)
		{
			// With the default speed of 2 the fade lasts half a second.
			t += Time.deltaTime * FadeOutSpeed;
			tObjectColor.a = Mathf.Lerp(1, 0, t);
			ThumbObject.GetComponent<SpriteRenderer>().color = tObjectColor;
			yield return 0;
		}
		IsFadingOut = false;
		DD_ParentController.UpdatePieces();
	}
	
	/// <summary>
	/// Pulses the target: it grows to its current scale times RightScale, then shrinks back, moving
	/// RightScaleSpeed units of scale per second. For example from (1,1,1) with RightScale 2 the
	/// goal is (2,2,2), about 1.73 away, so at speed 30 and 60 frames per second each leg takes
	/// four frames.
	/// </summary>
	IEnumerator ScaleMe()
	{
		float ScaleFactor = RightScale-TargetScale;
		if(ScaleFactor > 0)
		{
			ScaleFactor = 1;
		}
		else
		{
			ScaleFactor = -1;
		}
		Vector3 LocalScale = TargetObject.transform.localScale;
		Vector3 ThisScale =TargetObject.transform.localScale*RightScale;
		while (true)
		{
			float CurScale =RightScaleSpeed * Time.deltaTime;
			TargetObject.transform.localScale = Vector3.MoveTowards(TargetObject.transform.localScale, ThisScale, CurScale);
			// Once the enlarged scale is reached, the goal switches back to the start scale;
			// reaching that ends the loop.
			if (TargetObject.transform.localScale == ThisScale)
			{
				ThisScale = LocalScale;
			}
			if (TargetObject.transform.localScale == LocalScale)
			{
				break;
			}
			yield return 0;
		}
		// Active is set again and the start scale is written back exactly before the parent is
		// told to update.
		Active=true;
		TargetObject.transform.localScale = LocalScale;
		DD_ParentController.IsDraggingChild = false;
		DD_ParentController.UpdatePieces();
	}
	
	/// <summary>
	/// Sends the wrong-drop message by name when both a receiver and a non-empty event name are
	/// set.
	/// </summary>
	void WrongAction ()
	{
		if (WrongTriggerObject && WrongTriggerEvent.Length != 0)
		{
			WrongTriggerObject.SendMessage(WrongTriggerEvent);
		}
	}
	
	/// <summary>
	/// Plays a clip once through the parent's AudioSource; nothing plays when the parent has none.
	/// </summary>
	void PlayAudio(AudioClip clip)
	{
		if (DD_ParentController.ThisAudio != null)
		{
			DD_ParentController.ThisAudio.PlayOneShot(clip);
		}		
	}
	
	void Activate()
	{
		Active = true;
	}
	
	void DeActivate()
	{
		Active = false;
	}
	
}
