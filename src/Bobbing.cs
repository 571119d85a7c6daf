using UnityEngine;

public class Bobbing : MonoBehaviour {

	Random random;
	float Angle;
	float Srenght;
	// Use this for initialization
	void Start () {
		Srenght = Random.Range(2.0f,5.0f);
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		Angle+=0.03f;
		// Adds an offset to the current height every step, so it moves like a velocity; over one
		// cycle the sine sums to about zero.
		float newY= transform.position.y+(Srenght*Mathf.Sin(Angle))/rigidbody.mass;
		transform.position = new Vector3(transform.position.x, newY, transform.position.z);
		// One cycle is 2π/0.03 ≈ 209 steps.
		if(Angle>2*Mathf.PI){
			Angle-=2*Mathf.PI;
			Srenght = Random.Range(2.0f,5.0f);
		}
	}
}
