using UnityEngine;

public class Delete : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only an object named "Human" stops this body. Its constant force and torque are also
	/// cleared, so it stays still.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(other.name.Equals("Human")){
			constantForce.relativeForce = Vector3.zero;
			constantForce.relativeTorque = Vector3.zero;
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
	}
}
