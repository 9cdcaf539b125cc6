using UnityEngine;

//Hovers the gameobject to which the script is attached upwards and downwards
public class HoverMe : MonoBehaviour
{

	public float HoverSpeed = 3.0f; // Controls how fast the gameobject hovers up and down
	public float HoverHeight = 0.5f; // Controls the hover height
	public float HoverOffset; // Used to further "offset" the hovering sequence among multiple gameobjects
	public float XRotation = 40f; // Controls the rotation of the gameobject around the X axis
	public float YRotation = 80f; // Controls the rotation of the gameobject around the Y axis
	public float ZRotation = 20f; // Controls the rotation of the gameobject around the Z axis
	public bool shouldRotate = true; // Controls the rotation of the gameobject

	private float BottomStart;

	// Use this for initialization
	void Start ()
	{
		// Gets and stores the y position of the gameobject on start
		this.BottomStart = transform.position.y;
	}

	// Update is called once per frame
	void Update ()
	{
		// A negative speed or height stops both the hover and the rotation.
		if (HoverSpeed < 0) {
			return;
		}
		if (HoverHeight < 0) {
			return;
		}

		// Rotates the gameobjects around its own axis
		// Values can be set from the Inspector
		if (shouldRotate) {
			// Yaw is applied around the object's own axis, while pitch and roll use world axes, so
			// the result depends on the order of these calls.
			transform.Rotate (new Vector3 (0, YRotation, 0) * Time.deltaTime, Space.Self);
			transform.Rotate (new Vector3 (XRotation, 0, 0) * Time.deltaTime, Space.World);
			transform.Rotate (new Vector3 (0, 0, ZRotation) * Time.deltaTime, Space.World);
		}

		// Applies the hovering effect using a cosine function
		Vector3 pos = transform.position;
		// (cos+1)/2 runs from 0 to 1, so the object moves between BottomStart and
		// BottomStart+HoverHeight; with HoverSpeed 3 one cycle lasts about 2.1 s.
		pos.y = BottomStart + ((Mathf.Cos ((Time.time + HoverOffset) * HoverSpeed) + 1) / 2) * HoverHeight;
		transform.position = pos;
	}
}
