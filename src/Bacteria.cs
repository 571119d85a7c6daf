/*
 * Animates a creature built from a chain of child transforms that wave around a random axis, and
 * reacts when a Dynamic-tagged object hits it hard. A hit makes it flail harder and shrink over
 * time. One second later, delay repairs the linked doors, refreshes the power display and shows a
 * note.
 */
using UnityEngine;

public class Bacteria : MonoBehaviour {


	Transform[] startTrans;
	Vector3[] startAngles;
	Vector3 randomTarget;
	int bLength = 0;
	float angle;

	public float speed;
	public float size;
	public bool isHurt = false;
	public GameObject[] gotDoors;
	public GameObject powerControl;

	void Start () {
		// The result includes this object's own transform at index 0, which therefore never
		// rotates in FixedUpdate.
		startTrans = GetComponentsInChildren<Transform>();
		bLength = GetComponentsInChildren<Transform>().Length;

		startAngles = new Vector3[bLength];
		for(int i = 0 ; i < bLength ; i++){
			startAngles[i] = startTrans[i].rotation.eulerAngles;

		}
		randomTarget = Random.onUnitSphere;
		angle = Random.value*2*Mathf.PI;
	}
	
	void FixedUpdate () {
		angle+=speed;
		if(angle>2*Mathf.PI){
			angle-=2*Mathf.PI;
			randomTarget = Random.onUnitSphere;
		}
		for(int i = 0 ; i < bLength ; i++){
			// The swing grows with the square of the index: with size 1 and a sine of 1, entry 3
			// turns by 9 degrees times each axis component.
			startTrans[i].rotation = Quaternion.Euler(startAngles[i]+(randomTarget*Mathf.Sin(angle)*size*i*i));
			
		}
		if(isHurt){
			
			Vector3 tempscale = transform.localScale;
			tempscale*= 0.995f;
			size*=0.995f;
			speed*=0.995f;
			transform.localScale = tempscale;
			if(tempscale.magnitude<1){
				size*=0.3f;
				speed*=0.3f;
				isHurt = false;
			}
		}
	}
	void OnCollisionEnter(Collision collision){
        if (collision.collider.tag.Equals("Dynamic"))
        {
            if (collision.impactForceSum.magnitude > 10f)
            {
                isHurt = true;
                size *= 30;
                // Each qualifying hit multiplies these again and schedules another delay call.
                speed *= 30;
                Invoke("delay", 1);
            }
        }
			

	}
	void delay(){
		foreach(GameObject door in gotDoors){
			if(door.GetComponent<Tranferer>()!=null){

				door.GetComponent<Tranferer>().Broken = false;
				
			}

			if(door.GetComponent<Filler>()!=null){
				door.GetComponent<Filler>().enabled = true;
				door.GetComponentInChildren<ParticleSystem>().Play();
			}
		}
		powerControl.GetComponent<PowerControl>().updateShow();
        Screen.lockCursor = !Screen.lockCursor;
        string stringtext = "As the creature begins to retract you hear a large crumble comming from the glass dome...\nIt may have been an coincident but it looks like the glass dome just got a little more...cracked.";
		GameObject.FindGameObjectWithTag("Player").GetComponent<PauseMenu>().Note(true,stringtext,"That's not good",true);
	}
}
