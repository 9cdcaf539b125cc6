/*
 * Scrolls the credits upward from the position taken in Awake toward EndY, keeping CreditSlider in
 * step, and sends ToggleCredits to Settings once the credits pass EndY. Scrolling pauses while
 * input is held down, and OnDragSlider places the credits from the slider's value instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleScroll : MonoBehaviour {

	public GameObject Panel;
	public Vector3 StartPos;
	public float EndY;
	public float ScrollSpeed;
	public Scrollbar CreditSlider;
	public GameObject Settings;
	
	float  Distance;
	float Travelled;
	
	InputController _InputController;
	
	// Use this for initialization
	void Awake () {
		StartPos = transform.position;	
		// Full travel, e.g. start y -10 and EndY 10 give 20.
		Distance = EndY - StartPos.y;
	}
	
	void Start() {
		_InputController = GameObject.FindWithTag("InputController").GetComponent<InputController>();
	}
	
	// Update is called once per frame
	void Update () {
		
		if (!_InputController.IsDown) {
			transform.position += new Vector3(0, ScrollSpeed * Time.deltaTime, 0);
			
			Travelled = EndY - transform.position.y;

			// Travelled is measured back from EndY, so with the example above the slider reads 1
			// at the start, 0.5 at y 0 and 0 at the end.
			CreditSlider.value = Travelled / Distance;	
		}
	
		// Sent every frame while the credits are above EndY.
		if (transform.position.y > EndY) {
			
			Settings.SendMessage("ToggleCredits");
		}
	}
	
	void OnDragSlider () {
		float NewPos = EndY - (CreditSlider.value * (Distance));
		transform.position = new Vector3(StartPos.x, NewPos, StartPos.z);
	}
	
	/// <summary>
	/// Each time the credits are enabled they start again from StartPos.
	/// </summary>
	void OnEnable () {
		transform.position = StartPos;
	}
}
