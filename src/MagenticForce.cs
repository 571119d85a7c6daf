/*
 * Pushes or pulls the other free magnets that share this object's parent. Start keeps only
 * siblings, other than itself, that have a non-kinematic Rigidbody. Each physics step tints this
 * magnet by its force, then pushes each kept body along their separation. The push is scaled by
 * the product of both signed strengths over the squared distance.
 */
using UnityEngine;

public class MagenticForce : MonoBehaviour
{

	MagenticForce[] bodies;
	int number;
	public float force;
	Material CurrentMat;
	float angle;
	// Use this for initialization
	void Start () {
		CurrentMat = transform.Find("Magnet/Sweep NURBS")
						.GetComponent<MeshRenderer>().material;
		bodies = transform.parent.GetComponentsInChildren<MagenticForce>();
		number = transform.parent.GetComponentsInChildren<MagenticForce>().Length;
		for(int i=0; i<number; i++){
			if(bodies[i].rigidbody == null){
				bodies[i] = null;
			}else if(bodies[i] == this){
				bodies[i] = null;
			}else if(bodies[i].rigidbody.isKinematic){
				bodies[i] = null;
			}
		}
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		Color newCol = CurrentMat.color;
		// At a force of 1000 the red channel is 1 and the green channel 0.5.
		newCol.r = 0.5f + force/2000f;
		newCol.g = 0.25f+ force/4000f;
		CurrentMat.color = newCol;
		for(int i=0; i<number; i++){
			if(bodies[i] == null){
				continue;
			}
			Vector3 dif = bodies[i].transform.position - transform.position;
			// dif is not normalised, so the push falls off as 1/distance: at distance 2, dif/r has
			// length 2/4 = 0.5.
			float r = Mathf.Pow(dif.magnitude, 2f);
			float magnet =  getForce()*-bodies[i].getForce();
			magnet = Mathf.Clamp(magnet, -500000f, 500000f);
			Vector3 bodyforce = Time.fixedDeltaTime*dif*magnet/r;

			bodies[i].rigidbody.AddForceAtPosition(bodyforce, bodies[i].transform.position);
		}

	
	}

	public float getForce(){
		// The y rotation in degrees turns into radians for Sin: a magnet turned 90 pushes with its
		// force, turned 270 pulls with it.
		float afforce = force*Mathf.Sin(transform.rotation.eulerAngles.y*Mathf.PI/180f);
		return afforce;
	}

	public void OnCollisionEnter(Collision collision){
		if(audio != null){
			audio.volume = collision.relativeVelocity.magnitude*0.1f;
			audio.Play();
		}
	}
}
