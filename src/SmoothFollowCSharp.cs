using UnityEngine;

public class SmoothFollowCSharp : MonoBehaviour {
	
	public Transform target;
	public float distance = 6.0f;
	public float height = 1.5f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	
	[AddComponentMenu ("Camera-Control/Smooth Follow")]
	  
	void Start () {}
	
	/// <summary>
	/// LateUpdate runs after the target has moved this frame, so the camera follows without lag
	/// from update order.
	/// </summary>
	void LateUpdate () {
		
		if (!target)
			return;
		
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// Moved back along the damped yaw only, so the camera ignores the target's pitch and roll.
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		transform.position = new Vector3 (transform.position.x, currentHeight, transform.position.z);
		
		// Always look at the target
		transform.LookAt (target);
	}
	
	public void Target(){
		
		// Moves the target to its last child; each call goes one level deeper, and a target with
		// no children throws.
		target = target.GetChild (target.childCount - 1);
	}
}
