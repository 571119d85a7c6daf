using UnityEngine;

/// <summary>
/// Turns its object by the mouse: the player's body holds one for MouseX (turning left and right)
/// and its "Main Camera" child one for MouseY (tilting up and down within the limits).
/// </summary>
public class MouseLook : MonoBehaviour {
	public enum RotationAxes { MouseX, MouseY }
	public RotationAxes axes;
	public float sensitivityX = 15f;
	public float sensitivityY = 15f;
	public float minimumY = -60f;
	public float maximumY = 60f;

	float rotationY;

	void Update () {
		if(axes == RotationAxes.MouseX){
			transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
		}else{
			// Mouse up looks up, which is a negative turn about x.
			rotationY = Mathf.Clamp(rotationY + Input.GetAxis("Mouse Y") * sensitivityY, minimumY, maximumY);
			transform.localRotation = Quaternion.Euler(-rotationY, 0, 0);
		}
	}
}
