/*
 * Traces a beam along this object's forward direction through up to bounces reflections, drawing
 * each segment as a scaled cylinder with a light at its end. Start builds the cylinders once, then
 * reruns the trace every 0.01 seconds. Update takes power from either Capacitatior rod. On the
 * Master laser, Update also copies into logObj's Switch, NoteText, Password and tag whether this
 * beam and SecondLaser both reach the Goal.
 */
using UnityEngine;

public class Laser : MonoBehaviour {

	public int bounces = 10;
	public GameObject powerRod1;
	public GameObject powerRod2;
	public GameObject logObj;
	public Laser SecondLaser;
	public Material thisMaterial;
	private Vector3 startPos;
	private Vector3 direction;
	private GameObject[] lasers;
	private bool done;
	private bool powered;
	public int password;
	public bool Master;
	public GameObject goalObj;

	void Start () {
		startPos = transform.position;
		direction = transform.forward;
		// There is one cylinder per possible bounce, and segment i gets thinner and dimmer as i
		// grows.
		lasers = new GameObject[bounces];
		for(int i = 0; i < bounces; i ++){
			lasers[i] = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
			lasers[i].transform.position = transform.position;
			lasers[i].GetComponent<MeshRenderer>().material = thisMaterial;
			lasers[i].GetComponent<CapsuleCollider>().isTrigger = true;
			lasers[i].transform.parent = transform.parent;
			GameObject lightthing = new GameObject("light");
			lightthing.AddComponent<Light>();
			lightthing.GetComponentInChildren<Light>().renderMode = LightRenderMode.ForcePixel;
			lightthing.GetComponentInChildren<Light>().color = thisMaterial.color;
			// With bounces at 10, intensity runs from 200 on the first segment down to 20 on the
			// last, while range is 0.45 for all of them.
			lightthing.GetComponentInChildren<Light>().intensity = (bounces-i)*20f;
			lightthing.GetComponentInChildren<Light>().range = (bounces-1f)*0.05f;
			lightthing.transform.parent = lasers[i].transform;
		}
		UpdateRaycast2();
		InvokeRepeating("UpdateRaycast2",0.01f, 0.01f);
	}
	
	public  bool isDone(){
		if(!done){
			return false;
		}
		// Without a second laser this beam alone decides; otherwise both must have hit the Goal.
		if(SecondLaser == null){
			return true;
		}
		if(SecondLaser.done){
			return true;
		}
		return false; 
	}

	void Update () {
		if(powerRod1 != null && powerRod1.GetComponent<Capacitatior>().Useable() ){
			powered = true;
		}else if(powerRod2 != null && powerRod2.GetComponent<Capacitatior>().Useable()){
			powered = true;
		}else{
			powered = false;
		}

		if(Master && logObj != null){
			if(isDone()){
				if(!logObj.GetComponent<Switch>().State){
					logObj.GetComponent<Switch>().toggle();
				}
				// NoteText gets password+10 when solved and password otherwise; Password.number
				// holds -1 while unsolved.
				logObj.GetComponent<NoteText>().UpdateText(password+10);
				logObj.GetComponent<Password>().number = password;
			}else{
				if(logObj.GetComponent<Switch>().State){
					logObj.GetComponent<Switch>().toggle();
				}
				logObj.GetComponent<NoteText>().UpdateText(password);

				logObj.GetComponent<Password>().number = -1;

			}
			if(powered){
				logObj.tag = "Note";
			}else{
				logObj.tag = "Untagged";
			}
			logObj.GetComponent<Switch>().State = isDone();
			logObj.GetComponent<Switch>().setPower(powered);
		}
	}
	
	public void UpdateRaycast2(){
		goalObj = null;
		// When unpowered, endTrace starts true, so each segment is hidden and skipped.
		bool endTrace = !powered;
		done = false;
		startPos = transform.position;
		direction = transform.forward;
		for(int i = 0; i < bounces; i ++){
			RaycastHit hit;
			if(Physics.Raycast(startPos, direction, out hit)){
				// Segments are still switched off after the trace ends, which hides leftovers from
				// an earlier, longer beam.
				lasers[i].GetComponent<MeshRenderer>().enabled = !endTrace;
				lasers[i].collider.enabled = !endTrace;
				lasers[i].GetComponentInChildren<Light>().enabled = !endTrace;
				if(endTrace){
					continue;
				}

				Vector3 reflectAngle = Vector3.Reflect(direction, hit.normal);

				// A player, the object named Goal, a reflection turning more than 179 degrees, or
				// anything not named Mirror ends the beam. The current segment is still drawn.
				if(hit.transform.tag.Equals("Player")){
					endTrace = true;
				}else if(hit.transform.name.Equals("Goal")){
					endTrace = true;
					goalObj = hit.transform.gameObject;
					done = true;
				}else if(Vector3.Angle(direction, reflectAngle) > 179f){
					endTrace = true;
				}else if(!hit.transform.name.Equals("Mirror")){
					endTrace = true;
				}

				// The cylinder primitive is 2 units tall along local y, so its y-scale is half the
				// segment length. It is centred on the midpoint and tipped 90 degrees about x so
				// that it lies along the ray.
				Vector3 Middle = (hit.point+startPos)*0.5f;
				Vector3 segment = (hit.point - startPos);
				// The light sits 0.005 back along the ray from the hit point.
				lasers[i].transform.GetChild(0).position = hit.point - direction*0.005f;
				lasers[i].transform.position = Middle;
				lasers[i].transform.localScale= new Vector3((bounces-i)*0.0025f,segment.magnitude*0.5f,(bounces-i)*0.0025f);
				lasers[i].transform.rotation = Quaternion.LookRotation(direction)*Quaternion.Euler( 90, 0f, 0f);
				startPos = hit.point;
				direction = reflectAngle;
			}else{
				// A ray that hits nothing ends the trace, so this and every later segment is hidden.
				endTrace = true;
				lasers[i].GetComponent<MeshRenderer>().enabled = false;
				lasers[i].collider.enabled = false;
				lasers[i].GetComponentInChildren<Light>().enabled = false;
			}
		} 
	}
}
