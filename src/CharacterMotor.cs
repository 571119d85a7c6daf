using UnityEngine;

/// <summary>
/// Moves the player through its CharacterController each frame: W, S, A, D walk relative to the
/// body's facing, gravity pulls and space jumps from the ground. Below the surface of the water
/// given by setWater it swims instead: slower, sinking slowly, space up and ctrl down.
/// </summary>
public class CharacterMotor : MonoBehaviour {
	public class Movement {
		public float walkSpeed = 6f;
		public float swimSpeed = 3f;
		public float sinkSpeed = 0.5f;
		public float jumpSpeed = 8f;
		public float gravity = 20f;
		// The velocity the player is moving with, which a carried object takes on as well.
		public Vector3 velocity;
	}
	public Movement movement = new Movement();

	GameObject water;
	CharacterController controller;

	void Awake () {
		controller = GetComponent<CharacterController>();
	}

	/// <summary>
	/// The water object of the room the player is in, or null for none: then the player is in the
	/// open sea.
	/// </summary>
	public void setWater(GameObject newWater){
		water = newWater;
	}

	float getSurface(){
		// Top face of the water object, as CharacterScript.getWaterLevel computes it.
		if(water == null){
			return 99999;
		}
		return water.transform.localScale.y * 0.5f + water.transform.position.y;
	}

	static float axis(KeyCode positive, KeyCode negative){
		return (Input.GetKey(positive) ? 1f : 0f) - (Input.GetKey(negative) ? 1f : 0f);
	}

	void Update () {
		Vector3 walk = transform.rotation * new Vector3(axis(KeyCode.D, KeyCode.A), 0, axis(KeyCode.W, KeyCode.S));
		walk.y = 0;
		walk = walk.normalized;
		Vector3 velocity = movement.velocity;
		if(transform.position.y < getSurface()){
			velocity = walk * movement.swimSpeed;
			if(Input.GetKey(KeyCode.Space)){
				velocity.y = movement.swimSpeed;
			}else if(Input.GetKey(KeyCode.LeftControl)){
				velocity.y = -movement.swimSpeed;
			}else{
				velocity.y = -movement.sinkSpeed;
			}
		}else{
			velocity.x = walk.x * movement.walkSpeed;
			velocity.z = walk.z * movement.walkSpeed;
			if(controller.isGrounded){
				velocity.y = Input.GetKey(KeyCode.Space) ? movement.jumpSpeed : 0;
			}
			velocity.y -= movement.gravity * Time.deltaTime;
		}
		controller.Move(velocity * Time.deltaTime);
		movement.velocity = velocity;
	}
}
