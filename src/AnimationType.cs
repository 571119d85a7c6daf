/*
 * Applies one of several scripted behaviours chosen by the animations field: a one-off push for a
 * falling generator, a steady z drift, or added mass on the splash object each physics step.
 * Separately, it plays a splash effect with sound when an object named Generator 4 enters this
 * trigger.
 */
using UnityEngine;

public class AnimationType : MonoBehaviour {

	public enum Animations{GeneratorFall, WaterCollider,HumanFinder, Sinking}
	public Animations animations;
	AudioSource source;

	public GameObject splashparicle;
	void Start () {
		source = GetComponent<AudioSource>();


		switch(animations){
			case Animations.GeneratorFall:
				rigidbody.AddForce(0,-200000,0);
				rigidbody.AddRelativeForce(0,0,-2000000);
				// Disabling the component stops FixedUpdate, so the push is given only once.
				enabled = false;
				break;
			case Animations.WaterCollider:break;
			case Animations.HumanFinder:break;
			
		}
	
	}
	void FixedUpdate () {
		switch(animations){
			case Animations.GeneratorFall:break;
			case Animations.WaterCollider:break;
			case Animations.HumanFinder:
				transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z-0.06f);
				break;
			case Animations.Sinking:
				splashparicle.rigidbody.mass+=2;
				break;
			
		}

	}
	public void OnTriggerEnter(Collider other) {
		if(other.name.Equals("Generator 4")){
			splashparicle.GetComponent<ParticleSystem>().renderer.material.renderQueue = 10000;
			splashparicle.transform.localPosition = new Vector3(other.transform.position.x,other.transform.position.y+6.5f,other.transform.position.z);
			splashparicle.GetComponent<ParticleSystem>().Play();
			source.Play();
		}

	}
}
