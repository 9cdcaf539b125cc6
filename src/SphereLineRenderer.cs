using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Draws the player's stroke as a line that the sphere follows, and hands the stroke to the
/// character when the sphere reaches a bush. After numberOfactiveBush bushes the exit opens and the
/// final stroke leads the character out.
/// </summary>
public class SphereLineRenderer : MonoBehaviour {

	NavMeshAgent navAgent;
	public GameObject lineRendererPrefab; //prefab with Line Renderer
	LineRenderer currentLineRenderer;
	int vertexIndex;

	InputController inputController;
	bool stopSphere=false;
	bool playerStartsFromCorrectPoint=false;
	public MoveCharacter character;
	List<Vector3> pointList;
	public GameObject[] bushes;
	int numberOfactiveBush=4;
	int numberOfCheckpointsReached=0;
	public GameObject chippy;
	public Animator ExitGateAnimator;
	bool finishSearch=false;
	bool moveCharacterOut=false;
	public Image ProgressBar;
	public AudioController audioController;
	bool Active;

	// Use this for initialization
	void Start () {

		inputController = GameObject.FindGameObjectWithTag("InputController").GetComponent<InputController>();
		// retrieves the NavMeshAgent component from the sphere object       
		navAgent = gameObject.GetComponent<NavMeshAgent>();

		pointList=new List<Vector3>();
		CreateLineRenderer();

		MoveCharacter.characterStopped=CharacterStopped;

		//activate random 4 out of 7 bushes at start
		List<int> randomList=new List<int>{0,1,2,3,4,5,6};
		// Removing each picked index from randomList means no bush is chosen twice. bushes needs
		// at least 7 entries and numberOfactiveBush must not exceed 7.
		for(int i=0;i<numberOfactiveBush;i++){
			int random=Random.Range(0,randomList.Count);
			bushes[randomList[random]].SetActive(true);
			randomList.Remove(randomList[random]);
		}

		Active = false;
		// Input stays ignored until the intro voice line has finished.
		StartCoroutine(PlayIntro());
	}

	IEnumerator PlayIntro()
	{
		yield return new WaitForSeconds(audioController.PlayIntro());
		Active = true;
	}
	
	// Update is called once per frame
	void Update () {
		//return if player stopped the sphere
		if(stopSphere || !Active) return;

		//retrieve the destination point based on a raycast from the mouse
		//and set the destination point for the sphere
		if (inputController.IsDown)
		{
			Vector3 mouse=Input.mousePosition;
			//create a ray cast from the point of touch
			Ray castPoint = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			//create a raycat from the point the player clicks and set its position as the destination for the sphere 
			if (Physics.Raycast (castPoint, out hit)) {
				Vector3 destinationPoint = hit.point;
				//check whether the sphere is being controlled from the current object location or not
				//set playerStartsFromCorrectPoint to true if player starts from the start point
				//else return and the sphere will not move
				if(vertexIndex==0){
					float distance=Mathf.Abs(Vector3.Distance(destinationPoint,transform.position));
					// A stroke only counts if its first touch lands within 7 units of the sphere,
					// so the path always begins where the character stands.
					if(Mathf.Abs(Vector3.Distance(destinationPoint,transform.position))<7){
						playerStartsFromCorrectPoint=true;
					}
				}
				if(playerStartsFromCorrectPoint){
					//set the destination point as hit point
					navAgent.SetDestination(destinationPoint);

					//if the agent cannot find a path, then return
					if(!navAgent.hasPath) return;
					
					//add the sphere position to points list every 2 units of distance
					//so we get a contiuous line without breaking points 
					if(Mathf.Abs(Vector3.Distance(NavPosition,destinationPoint))>2){
						NavPosition=transform.position;
						// A fixed height of 15 keeps every line vertex on one plane whatever
						// height the ray hit.
						NavPosition.y=15;
						// A new vertex is added only when the touch is more than 2 units from the
						// last stored point, so holding a finger still adds nothing.
						if( (pointList.Count==0) || ( pointList.Count>0 && Vector3.Distance(pointList[pointList.Count-1],destinationPoint)>2 ) ){
							pointList.Add(NavPosition);
							currentLineRenderer.SetVertexCount(vertexIndex + 1);
							currentLineRenderer.SetPosition(vertexIndex, NavPosition);
							vertexIndex++;
						}
					}
				}
			}

		}
		else{
			//check whether the player has found all bushes
			//and the character needs to move out
			if(finishSearch && pointList.Count>0 && !moveCharacterOut){
				// moveCharacterOut keeps the exit path from being handed over more than once.
				character.SetMovePoints(pointList);
				moveCharacterOut=true;
			}
		}
	}

	//to move character to next location
	void CharacterStopped(){
		// A fresh line object is created for the next stroke. The old one stays as a child of this
		// object.
		CreateLineRenderer();
		playerStartsFromCorrectPoint=false;
		stopSphere=false;
		pointList.Clear();
		//check if player has found all the checkpoints
		if(numberOfCheckpointsReached>= numberOfactiveBush){
			if(chippy!=null)
			{
				chippy.SetActive(true);
				Vector3 chippyPos=transform.position;
				chippyPos.y=25;
				chippy.transform.position=chippyPos;
				chippy.GetComponent<Animator>().SetTrigger("HoverChirp");	
			}
			ExitGateAnimator.SetTrigger("OpenDoor");
			// With the collider off, no more bushes can trigger once all have been found.
			GetComponent<Rigidbody>().GetComponent<Collider>().enabled=false;
			finishSearch=true;
		}
		//update progress and load back to Home when done
		float progress = numberOfCheckpointsReached*1f / numberOfactiveBush;
		ProgressBar.fillAmount=progress;
		    
		// This is reached only after the exit walk, because moveCharacterOut is set only once
		// finishSearch is true.
		if(finishSearch && moveCharacterOut){
			//load hub scene
			Application.LoadLevel("HUB_Main");
		}
	}

	void OnTriggerEnter (Collider other)
	{
		if((other.name).Contains("Bush")){
			// Turning off the bush's collider stops it from counting twice.
			other.gameObject.GetComponent<MeshCollider>().enabled=false;
			stopSphere=true;
			character.SetMovePoints(pointList);
			numberOfCheckpointsReached++;
			GetComponent<Rigidbody> ().velocity = Vector3.zero;
			GetComponent<Rigidbody> ().angularVelocity = Vector3.zero;
			navAgent.ResetPath();
			
			// Play congrats audio
			audioController.PlayCongrats();
			
		}
	}

	void CreateLineRenderer()
	{
		GameObject go=Instantiate (lineRendererPrefab, transform.position, Quaternion.identity) as GameObject;
		go.transform.parent=this.transform;
		currentLineRenderer = go.GetComponent<LineRenderer> (); 
		//set count of vertex to zero, so the line is reset for next input stroke
		currentLineRenderer.SetVertexCount(0);
		//set width of the line representing the path
		currentLineRenderer.SetWidth(2f, 2f);
		currentLineRenderer.useWorldSpace = true;
		vertexIndex = 0;

	}
	Vector3 NavPosition=new Vector3(-1,-1,-1);

}
