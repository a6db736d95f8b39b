using UnityEngine;


public class RopeTrack : MonoBehaviour {

	public GameObject top;
	public GameObject bottom;

	// control whether to use a cylinder to match the rope
	// the cylinder is 10 unit height in the model and the scale is 0.1
	// the cube is 10*10*10 in the model and the scale is 0.1
	// if not scale/change the model, then set to false
	public bool model = true;

	private Vector3 initPosition;

	private Quaternion initRotation;

	private Vector3 initScale;

	private Vector3 initCenter;

	private float initLength;



	// Use this for initialization
	void Start () {
		initPosition = transform.position;
		initRotation = transform.localRotation;
		initScale = transform.localScale;

		initCenter = (top.transform.position + bottom.transform.position) / 2f;
		initLength = Vector3.Distance(top.transform.position, bottom.transform.position);
	}
	
	// Update is called once per frame
	void Update () {
		if(model){
			UpdateForModel();
		}else{
			UpdateForCube();	
		}
	}

	void UpdateForCube(){
		Vector3 position1 = top.transform.position;
		Vector3 position2 = bottom.transform.position;
		Vector3 middle = (position1 + position2) / 2f;
		transform.position = middle;
		
		float distance = Vector3.Distance(position1, position2);
		// Assume the initial scale is 1
		// the cube is 10*10*10 in the model and the scale is 0.1
		transform.localScale = new Vector3(transform.localScale.x, distance / 2, transform.localScale.z);
		
		// It depends on the coordinates defined in the model
		Quaternion rotation = Quaternion.FromToRotation(Vector3.up, position1 - position2);
		transform.rotation = Quaternion.identity;
		transform.Rotate(rotation.eulerAngles);
	}

	void UpdateForModel(){
		Vector3 position1 = top.transform.position;
		Vector3 position2 = bottom.transform.position;
		Vector3 middle = (position1 + position2) / 2f;
		transform.position = initPosition + (middle - initCenter);
		
		float distance = Vector3.Distance(position1, position2);
		// the cylinder is 10 unit height in the model and the scale is 0.1
		transform.localScale = new Vector3(initScale.x, initScale.y, initScale.z * distance / initLength);
		
		// It depends on the coordinates defined in the model
		Quaternion rotation = Quaternion.FromToRotation(initRotation*Vector3.up, position1 - position2);
		transform.rotation = Quaternion.identity;
		transform.Rotate(rotation.eulerAngles);
	}
}
