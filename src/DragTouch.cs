/*
 * Steers a NavMeshAgent to the point under the pointer; while input is down, a camera ray sets the
 * target, which is re-sent to the agent every frame.
 */
using UnityEngine;

public class DragTouch : MonoBehaviour {

	private InputController _InputController;
	private NavMeshAgent _Agent;
	
	private Vector3 NavPosition;
	
	void Start () {
		_InputController = GameObject.FindWithTag("InputController").GetComponent<InputController>();
		
		_Agent = GetComponent<NavMeshAgent>();
		
		// Starting at its own position keeps the agent still until the first ray hit.
		NavPosition = transform.position;
	}
	
	void Update () {
		if(_InputController.IsDown) {
			
			Vector3 WorldPosition=Input.mousePosition;
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hitPoint;
			if (Physics.Raycast (ray, out hitPoint)) 
			{
				NavPosition = hitPoint.point;
			}
			
		}
		
		_Agent.SetDestination(NavPosition);
	}
}
